// The player's stand-ins for the game's scenes: each scene is a short list of objects,
// components and the references the scene file would have set. No level design.
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Bootup", BuildBootup);
        SceneManager.Register("Main", BuildMain);
    }

    public static void LoadBootup() => SceneManager.LoadFirstScene("Bootup");

    static void BuildBootup()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var boot = new GameObject("Bootup").AddComponent<Bootup>();
        boot.transform.SetParent(canvas.transform);
        boot.mMessage = Child(boot.transform, "Message").AddComponent<TextMeshProUGUI>();
        boot.mProgressSpinner = Child(boot.transform, "Spinner").transform;
    }

    static void BuildMain()
    {
    }

    public static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }
}
