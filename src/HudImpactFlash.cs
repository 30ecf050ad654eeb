using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a flash message on hit 
/// </summary>
public class HudImpactFlash : MonoBehaviour
{
    /// <summary>
    /// Starts hidden. Each enable shows one flash.
    /// </summary>
    void Awake()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Random point inside a 1280 by 720 pixel area, whatever the actual screen size, with a
        // random roll.
        Vector3 screenPos = Vector3.zero;
        screenPos.x = Random.Range(0, 1280);
        screenPos.y = Random.Range(0, 720);
        screenPos.z = 0f;

        Quaternion rot = Quaternion.Euler(0, 0, Random.Range(0f, 360f));

        transform.position = screenPos;
        transform.rotation = rot;

        StartCoroutine(WaitOneFrame());
    }

    IEnumerator WaitOneFrame()
    {
        // A double yield is a work-around because Particle System arrays don't get initialized until a frame after instancing
        yield return 0;
        yield return 0;
        gameObject.SetActive(false);
    }
}
