/*
 * Writes a shake offset each frame from noise while a coroutine runs, and leaves moving any object
 * to other code. Each PlayShake call restarts the shake, and setting test in the Inspector starts
 * one on the next Update.
 */
using UnityEngine;
using System.Collections;

public class PerlinShake : MonoBehaviour
{
    public bool test;
    
    public float duration = 0.5f;
    public float speed = 3.0f;
    public float magnitude = 1.0f;

    public Vector3 offset = Vector3.zero; //for public use

    IEnumerator Shake()
    {
        float elapsed = 0.0f;

        // A random start makes each shake read a different stretch of the noise.
        float randomStart = Random.Range(-1000.0f, 1000.0f);

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // Goes from 0 up to 1 at halfway (0.5 gives sin of half pi, which is 1) and back to 0,
            // so the shake fades in and out.
            float damper = Mathf.Sin(percentComplete * Mathf.PI); //damp the magnitude

            // map noise to [-1, 1]
            float alpha = randomStart + speed * percentComplete;
            float x = Util.Noise.GetNoise(alpha, 0, 0) * 2.0f - 1.0f;
            float y = Util.Noise.GetNoise(0, alpha, 0) * 2.0f - 1.0f;
            float z = Util.Noise.GetNoise(0, 0, alpha) * 2.0f - 1.0f;

            x *= magnitude * damper;
            y *= magnitude * damper;
            z *= magnitude * damper;

            offset = new Vector3(x, y, z);

            yield return null;
        }

        // Clears the last frame's offset once the shake ends.
        offset = Vector3.zero;
    }

    public void PlayShake()
    {
        // Stops any shake already running so only one writes offset, though this also stops every
        // other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine("Shake");
    }

    public void PlayShake(float dur, float rate, float mag)
    {
        // These values stay in place for later calls with no arguments.
        duration = dur;
        speed = rate;
        magnitude = mag;

        StopAllCoroutines();
        StartCoroutine("Shake");
    }
	
	private void Update () {
		if (test == true)
		{
			test = false;
			this.PlayShake();
		}
	}

}
