using UnityEngine;

namespace eV
{
    /// <summary>
    /// The root object of one menu. Its GameObject name is the name MenuManager pushes, and the
    /// menu itself (a MenuBase) is on this object or a child of it, active or not.
    /// </summary>
    public class MenuRoot : MonoBehaviour
    {
        private MenuBase mMenu;

        public MenuBase Menu
        {
            get
            {
                if (mMenu == null)
                {
                    mMenu = GetComponentInChildren<MenuBase>(true);
                }
                return mMenu;
            }
        }
    }
}
