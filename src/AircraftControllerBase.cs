/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;
using Sirenix.OdinInspector;


public class AircraftControllerBase : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
