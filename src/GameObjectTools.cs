using UnityEngine;

/// <summary>
/// Helpers for scene objects found by name.
/// </summary>
public static class GameObjectTools
{
    /// <summary>
    /// Sets the first child of the active object with this name active or inactive. Nothing
    /// happens when there is no such object or it has no children.
    /// </summary>
    public static void SetFirstChildActive(string name, bool flag)
    {
        GameObject go = GameObject.Find(name);
        if (go == null || go.transform.childCount == 0)
        {
            return;
        }
        go.transform.GetChild(0).gameObject.SetActive(flag);
    }
}
