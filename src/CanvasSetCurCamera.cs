using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class CanvasSetCurCamera : MonoBehaviour {
    private Canvas canvas;
    void Awake()
    {
        canvas = GetComponent<Canvas>();
    }

    // Update is called once per frame
    void Update () {
        // Reassigned every frame so the canvas follows whichever camera is currently tagged
        // MainCamera.
        canvas.worldCamera = Camera.main;
    }
}
