using UnityEngine;
using eV;

/// <summary>
/// Keeps the stack of open menus. A menu is named by the GameObject of its MenuRoot, which is
/// looked up among all loaded objects, active or not, each time it is pushed or opened. Only the
/// top menu takes input: Push cuts input on the menu below, which stays open and shown, and Pop
/// closes the top and gives input back to the one below. The first screen, MenuDataDownload, is
/// pushed at Start.
/// </summary>
public class MenuManager : MonoBehaviour
{
    private const string FIRST_MENU = "MenuDataDownload";

    private static MenuManager gInstance;
    private EvStack<MenuRoot> mStack = new EvStack<MenuRoot>();

    public static MenuManager Instance
    {
        get
        {
            if (gInstance == null)
            {
                gInstance = FindObjectOfType<MenuManager>();
            }
            return gInstance;
        }
    }

    /// <summary>
    /// The name of the top menu, or an empty string when no menu is pushed. Pushing it again
    /// returns to that menu.
    /// </summary>
    public string CurMenuName
    {
        get
        {
            MenuRoot top = mStack.Top();
            return top == null ? string.Empty : top.name;
        }
    }

    void Awake()
    {
        gInstance = this;
    }

    void Start()
    {
        Push(FIRST_MENU);
    }

    /// <summary>
    /// Opens the named menu on top of the stack. The menu below keeps showing but loses input. An
    /// IMMEDIATE open completes inside this call. Returns null, and pushes nothing, when no menu
    /// has that name.
    /// </summary>
    public MenuRoot Push(string name)
    {
        MenuRoot root = FindMenu(name);
        if (root == null)
        {
            Debug.LogError("MenuManager: no menu named " + name);
            return null;
        }

        MenuRoot below = mStack.Top();
        if (below != null)
        {
            below.Menu.DeactivateInput();
        }

        mStack.Push(root);
        root.gameObject.SetActive(true);
        root.Menu.Open();
        return root;
    }

    /// <summary>
    /// Closes the top menu and gives input back to the menu below it, if any.
    /// </summary>
    public void Pop()
    {
        MenuRoot top = mStack.Pop();
        if (top == null)
        {
            return;
        }

        top.Menu.Close();

        MenuRoot below = mStack.Top();
        if (below != null)
        {
            below.Menu.ActivateInput();
        }
    }

    /// <summary>
    /// Opens the named menu as an overlay beside the stack: it is not pushed, the top menu keeps
    /// its input, and Pop never closes it.
    /// </summary>
    public MenuRoot Open(string name)
    {
        MenuRoot root = FindMenu(name);
        if (root == null)
        {
            Debug.LogError("MenuManager: no menu named " + name);
            return null;
        }

        root.gameObject.SetActive(true);
        root.Menu.Open();
        return root;
    }

    /// <summary>
    /// The top menu, or null when none is pushed.
    /// </summary>
    public MenuRoot Top()
    {
        return mStack.Top();
    }

    /// <summary>
    /// Called by a menu as it starts to close. A stacked menu closed by its own Close, not by
    /// Pop, leaves the stack here, and input goes to the new top if it was the top.
    /// </summary>
    public void MenuClosing(MenuBase menu)
    {
        MenuRoot top = mStack.Top();
        for (int i = 0; i < mStack.Count(); i++)
        {
            MenuRoot root = mStack.GetAt(i);
            if (root.Menu == menu)
            {
                mStack.Remove(root);
                if (root == top && mStack.Top() != null)
                {
                    mStack.Top().Menu.ActivateInput();
                }
                return;
            }
        }
    }

    private MenuRoot FindMenu(string name)
    {
        foreach (MenuRoot root in FindObjectsOfType<MenuRoot>(true))
        {
            if (root.name == name)
            {
                return root;
            }
        }
        return null;
    }
}
