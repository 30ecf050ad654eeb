/*
 * Swings a light base back and forth about its local X axis in a sine sweep around its starting
 * rotation, optionally with a random phase so several lights sweep out of step.
 */
using UnityEngine;

public class Searchlight : MonoBehaviour
{
	public Transform mLightBase ;
	public Renderer mLightCone ;

	public float mSweepArc = 45.0f ;
	public float mSweepFreq = 1.0f ;
	public float mSweepOffset = 0.0f ;
	public bool mRandomizeSweep = true ;

	private Vector3 mInitialRot ;

	void Start ()
	{
		mInitialRot = mLightBase.localRotation.eulerAngles ;
		if (mRandomizeSweep)
		{
			mSweepOffset = Random.Range(0.0f, 1.0f) ;
		}
	}

	void Update ()
	{
		// With mSweepArc 45, the tilt ranges from -22.5 to +22.5 degrees, and mSweepFreq 1 gives
		// one full swing per second of game time.
		float angle = Mathf.Sin((EvTime.elapsedGameTime*mSweepFreq + mSweepOffset) * Mathf.PI * 2.0f) * (mSweepArc * 0.5f) ;
		mLightBase.localRotation = Quaternion.Euler( mInitialRot.x + angle, mInitialRot.y, mInitialRot.z ) ;
	}
}
