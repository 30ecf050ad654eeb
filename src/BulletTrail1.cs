/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;

public class BulletTrail1 : MonoBehaviour
{
}
