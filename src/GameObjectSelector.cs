using UnityEngine;

/// <summary>
/// Shows one of its children at a time, chosen by child index.
/// </summary>
public class GameObjectSelector : MonoBehaviour
{
    /// <summary>
    /// Activates the child at the index and deactivates every other child. An index outside the
    /// children leaves them all inactive.
    /// </summary>
    public void ActivateByIndex(int index)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == index);
        }
    }
}
