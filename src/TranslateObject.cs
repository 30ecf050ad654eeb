/*
 * Each frame, moves the object by its velocity times the game-time delta: along its own axes when
 * mLocal is set, otherwise along world axes.
 */
using UnityEngine;

public class TranslateObject : MonoBehaviour
{
    public bool mLocal;
    public Vector3 mVelocity;

    private void Start () {}

    private void Update ()
    {
        Vector3 v = mVelocity * EvTime.deltaGameTime;

        if (mLocal)
        {
            transform.Translate(v, Space.Self);
        }
        else
        {
            transform.Translate(v, Space.World);
        }
    }
}
