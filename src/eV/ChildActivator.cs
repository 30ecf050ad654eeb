using UnityEngine;

namespace eV
{
	/// <summary>
	/// Switches between the children of this object (e.g. the hangar's supply drop scenes), showing
	/// one at a time or none.
	/// </summary>
	public class ChildActivator : MonoBehaviour
	{
		/// <summary>
		/// Activates the child with that name and deactivates every other child.
		/// </summary>
		public void ActivateExclusive(string name)
		{
			foreach (Transform child in transform)
			{
				child.gameObject.SetActive(child.name == name);
			}
		}

		public void DeactivateAll()
		{
			foreach (Transform child in transform)
			{
				child.gameObject.SetActive(false);
			}
		}
	}
}
