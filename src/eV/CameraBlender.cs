/*
 * Moves the object's own Camera from a snapshot of its last pose toward a chosen source camera,
 * blending position, rotation and field of view each LateUpdate. TransitionTo stores the current
 * pose and velocity as the starting point and resets the blend factor. The factor then eases
 * toward 1 with SmoothDamp over about mBlendTime seconds. While blending, the old position keeps
 * moving at the stored velocity, so a moving camera hands over without a sudden stop.
 */
using UnityEngine;

namespace eV
{
	[RequireComponent (typeof(Camera))]
	[RequireComponent (typeof(CameraHelper))]
	public class CameraBlender : MonoBehaviour 
	{
		[Range(0f, 1f)]
		public	float			mAlpha;

		public Camera			mCamA;
		public Camera			mCamB;
		
		public float 			mBlendTime = 1.0f;
		
		public	CameraBlenderSource[] mCameras;
		
		Camera 					mCamera;

        CameraBlenderSource 	mCurCam;
		Camera					mCurCamCam;
		float					mTimer;
		
		Vector3					mCurPosition;
		Vector3					mCurPositionLastFrame;
		Quaternion				mCurRotation;
		float 					mCurFov;
		
		public Vector3			mCurVelocity;
		Vector3					mPrevPosition;
		Quaternion				mPrevRotation;
		float					mPrevFov;
		Vector3					mPrevVelocity;

		float					mSmoothVel;
		
		// Use this for initialization
		void Awake () 
		{
			mCamera = GetComponent<Camera>();		
		}
		
		// Use this for initialization
		void Start () 
		{
		}
		
		void Reset()
		{
            mCurCam = null;
			mTimer	= mBlendTime;
		}
		
		public void GatherCameras()
		{
			mCameras = GetComponents<CameraBlenderSource>();
		}
		
		/// <summary>
		/// Switches the target without taking a snapshot or resetting the blend factor. A target
		/// must be set by this or by TransitionTo before LateUpdate runs.
		/// </summary>
		public void Reset(CameraBlenderSource next)
		{
            mCurCam = next;
			mCurCamCam = mCurCam.GetComponent<Camera>();
			mTimer	= mBlendTime;
		}
		public void TransitionTo(CameraBlenderSource next)
		{            
            // reset the timer
            mCurCam = next;
			mCurCamCam = mCurCam.GetComponent<Camera>();

			mPrevVelocity = mCurVelocity;
			mPrevPosition = mCurPosition;
			mPrevRotation = mCurRotation;
			mPrevFov = mCurFov;
			
			mTimer = mBlendTime;
			mAlpha = 0f;
		}
		// Update is called once per frame
		void LateUpdate () 
		{
			mCurPositionLastFrame = mCurPosition;
			if ( mAlpha < 1f )
			{
				mTimer -= Time.deltaTime;
				mAlpha = Mathf.SmoothDamp( mAlpha, 1f, ref mSmoothVel, mBlendTime );
				
				mPrevPosition += mPrevVelocity * Time.deltaTime;
				
				mCurFov			= Mathf.Lerp ( mPrevFov			, mCurCamCam.fieldOfView		, mAlpha );
				mCurPosition 	= Vector3.Lerp ( mPrevPosition	, mCurCamCam.transform.position	, mAlpha );
				mCurRotation 	= Quaternion.Lerp ( mPrevRotation, mCurCamCam.transform.rotation	, mAlpha );
			}
			else
			{
				mCurFov 		= mCurCamCam.fieldOfView;
				mCurPosition 	= mCurCamCam.transform.position;
				mCurRotation 	= mCurCamCam.transform.rotation;
            }
            
			// Velocity is the frame's displacement over its duration, e.g. 0.5 units in 0.02 s
			// gives 25 units per second. A zero-length frame keeps the old value.
			if ( Time.deltaTime > 0f )
				mCurVelocity 	= ( mCurPosition - mCurPositionLastFrame ) / Time.deltaTime;
			
			mCamera.fieldOfView = mCurFov;
			mCamera.transform.position = mCurPosition;
			mCamera.transform.rotation = mCurRotation;
		}
	}
}
