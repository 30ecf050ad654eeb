/*
 * Holds camera tuning values as inspector data with no behavior of its own: an orbit centroid,
 * follow angles and radius, smoothing times and zoom limits.
 */
using UnityEngine;

public class CamValues : MonoBehaviour
{
    public Transform mOrbitCentroid;
    public Vector3 mLookAtOffset = new Vector3(0, 0, 100);
    public float mFollowElevation = 73;
    public float mFollowAzimuth = 270;
    public float mFollowRadius = 10;
    public float mSmoothTime = 0.1f;
    public float mSmoothRollTime = 0.2f;
    public float mHangarViewRadius = 10;
    public float mMinZoom = -5;
    public float mMaxZoom = 5;
}
