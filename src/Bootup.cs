/*
 * Shows a loading screen while the "Main" scene loads additively. Start runs a coroutine that
 * polls the load each frame and updates the message, while Update spins the indicator.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bootup : MonoBehaviour {
    public TextMeshProUGUI mMessage;
    public Transform mProgressSpinner;

    AsyncOperation async;

    // Start is called before the first frame update
    void Start() {
        StartCoroutine(BootupProcess());
    }

    // Update is called once per frame
    void Update() {
        // rotate spinner
        mProgressSpinner.transform.Rotate(new Vector3(0f, 0f, -30f));
    }

    IEnumerator BootupProcess() {
        Message("Loading game...");
        async = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Additive);

        while (!async.isDone) {
            // Unity reports loading progress up to 0.9; the rest is scene activation.
            if (async.progress > 0.89f) {
                Message("Loading aircraft...");
            }

            // Waits one frame before polling again.
            yield return null;
        }
    }

    void Message(string s) {
        mMessage.text = s;
    }
}
