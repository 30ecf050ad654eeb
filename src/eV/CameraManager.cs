/*
 * Keeps the scene's registered CameraHelper objects and decides which one drives the view. Cameras
 * register through AddCamera, and the Activate overloads make one current through _Activate. In
 * master mode the manager's own Camera renders, and LateUpdate blends its pose and field of view
 * from a snapshot of the previous camera toward the current one. Otherwise the chosen camera
 * renders itself, with the master camera and listener switched off. When enabled, global clip
 * planes, clear flags and layer cull distances override the chosen camera's values.
 */
using System.Collections.Generic;

using UnityEngine;

namespace eV
{
	// The CameraManager singleton keeps a list of cameras in the scene.
	// The cameras will typically be attached to every object that has a Camera component
	[RequireComponent(typeof(Camera))]
	[RequireComponent(typeof(PerspectiveOffset))]
	[RequireComponent(typeof(FlareLayer))]
	[RequireComponent(typeof(AudioListener))]	
	public class CameraManager : MonoBehaviour 
	{
		public enum Transition
		{
			IMMEDIATE = 0,
			SMOOTH = 1
		}
		/// <summary>
		/// gAppQuitting is static and only set in OnDestroy, so once any manager is destroyed,
		/// instance returns null and RemoveCamera does nothing for the rest of the run.
		/// </summary>
		static CameraManager gInstance = null;
		static bool gAppQuitting;

		[Header("General")]
		public bool					mUseMasterCamera;


		[Header("Global Overrides")]
		public bool					mUseGlobalClipPlanes;
		public float				mGlobalNearClip = 1f;
		public float 				mGlobalFarClip 	= 5000f;

		public bool					mUseGlobalClearFlags;
		public CameraClearFlags		mGlobalClearFlags;
		
		public bool					mUseGlobalLayerCullDistances;
		public float[] 				mGlobalLayerCullDistances 	= new float[32];

		public List<CameraHelper>	cameras;

		Camera						mCamMaster; // the final camera used by the game to render
		
        PerspectiveOffset           mPerspectiveOffset;
        
		AudioListener				mDefaultListener; // NOTE:  the camera manager has an AudioListener attached. But the cameras also have a listener
													  // when we change cameras, this has to be taken into account, because Unity warns if you have
													  // more than 1 listener
													 
			
		bool						mInitialized;
		
		//cameraManager management data

		CameraHelper				mCamCurrent;
		Camera						mCamCurrentCam;
		
		Vector3						mCurPosition;
		Vector3						mCurPositionLastFrame;
		Quaternion					mCurRotation;
		float 						mCurFov;
		
		public Vector3				mCurVelocity;
		Vector3						mPrevPosition;
		Quaternion					mPrevRotation;
		float						mPrevFov;
		Vector3						mPrevVelocity;

		float						mAlpha;
		
		//TRANSITIONS
		[Header("Transitions")]
		public float				mTransitionTime = 1.0f;
		float						mTimer;
		
		float						mSmoothVel;

		// Singleton code:
		public static CameraManager instance
		{
			// Looks for a manager in the scene before creating one on a new GameObject, where
			// Unity adds the required Camera, PerspectiveOffset, FlareLayer and AudioListener with
			// it. A found or created instance is initialized before it is returned.
			get{
				if(gAppQuitting) {
					return null;
				}
				if (gInstance == null)
				{
					gInstance = GameObject.FindObjectOfType<CameraManager>();
					if (gInstance != null)
					{
						gInstance.Initialize();
					}
				}
				if (gInstance == null)
				{
					GameObject go = new GameObject();
					gInstance = go.AddComponent<CameraManager>();
					gInstance.Initialize();
				}
				return gInstance;
			}
		}
		
		void Initialize()
		{
			if ( mInitialized == true )          
				return;
			mDefaultListener	= GetComponent<AudioListener>();
			mCamMaster			= GetComponent<Camera>();
            mPerspectiveOffset  = GetComponent<PerspectiveOffset>();
            mCamCurrent			= null;
			mCamCurrentCam		= null;
			mInitialized		= true;
		}
		
		void OnDestroy()
		{
			gAppQuitting 		= true;
			mDefaultListener	= null;
			mCamMaster			= null;
		}

		public void AddCamera(CameraHelper camera)
		{
			cameras.Add (camera);
		}

		public void RemoveCamera(CameraHelper camera)
		{
			if(gAppQuitting) {
				return;
			}
			cameras.Remove(camera);
			if ( mCamCurrent == camera )
			{
				mCamCurrent = null;
			}
			// Once no camera is registered, the manager's listener comes back on, so the scene
			// still has one.
			if ( cameras.Count == 0 && mDefaultListener != null )
			{
				mDefaultListener.enabled = true;	
			}
		}
		
		public CameraHelper Activate( string name, Transition t )
		{
			CameraHelper c = Find ( name );
			if ( c == null )
			{
				Debug.Log ( "  ERROR, could not find camera [" + name + "]\n" );
				return null;	
			}
			else
			{
				_Activate( c, t );
				return c;
			}	
		}
		public CameraHelper Activate( int id, Transition t )
		{
			if ( cameras[id] == null )
			{
				Debug.Log ( "  ERROR, could not find camera [" + id + "]\n" );
				return null;	
			}
			else
			{
				_Activate( cameras[id], t );
				return cameras[id];
			}	
		}
		public CameraHelper Activate( CameraHelper newCam, Transition t )
		{
			// CameraHelper.Activate registers itself first, so its own calls pass this lookup.
			CameraHelper c = Find ( newCam );
			if ( c == null )
			{
				Debug.Log ( "  ERROR, could not find camera [" + newCam.name + "]\n" );
				return null;	
			}
			else
			{
				_Activate( c, t );
				return c;
			}	
		}
		private void _Activate( CameraHelper cam, Transition t )
		{
			// store the current camera data so we can transition to the new camera
			if ( mCamCurrent != null )
			{
				mPrevVelocity 	= mCurVelocity;
				mPrevPosition	= mCurPosition;
				mPrevRotation	= mCurRotation;
				mPrevFov		= mCurFov;
			}
			else
			{
				// this is the first camera being activated, so no transition
				mPrevVelocity 	= Vector3.zero;
				mPrevPosition	= cam.transform.position;
				mPrevRotation	= cam.transform.rotation;
				mPrevFov		= cam.Cam.fieldOfView;
			}
			
			DeactivateAllCameras();

			// make sure all cameras get play, so we can do some interpolation between the previous and the next camera
			cam.transform.tag = "MainCamera";
			cam.gameObject.SetActive(false);
			cam.gameObject.SetActive(true);
			
			mCamCurrent 		= cam;
			mCamCurrentCam		= cam.Cam;
			

			if ( mUseMasterCamera == true )
			{
				// IMMEDIATE sets the blend factor to 1, so the next LateUpdate copies the new
				// camera directly. SMOOTH starts at 0 and eases in.
				if ( t == Transition.IMMEDIATE )
				{
					mAlpha 			= 1f;
				}
				else
				{
					mAlpha = 0f;	
				}
				mCamMaster.enabled 		= true;
				mDefaultListener.enabled = true;
				mCamMaster.transform.tag	= "MainCamera";
				// The chosen camera only supplies its pose; its own Camera, listener and flare
				// layer are turned off.
				mCamCurrent.EnableAsSlave( true );
				if ( mUseGlobalClearFlags == true )
				{
					mCamMaster.clearFlags = mGlobalClearFlags;
				}
				else
				{
					mCamMaster.clearFlags = mCamCurrentCam.clearFlags;
				}
				if ( mUseGlobalClipPlanes == true )
				{
					mCamMaster.nearClipPlane 	= mGlobalNearClip;
					mCamMaster.farClipPlane 	= mGlobalFarClip;
				}
				else
				{
					mCamMaster.nearClipPlane 	= mCamCurrentCam.nearClipPlane;
					mCamMaster.farClipPlane 	= mCamCurrentCam.farClipPlane;
				}
				if ( mUseGlobalLayerCullDistances == true )
				{
					mCamMaster.layerCullDistances = mGlobalLayerCullDistances;
				}
                // A camera without a PerspectiveOffset resets the master's offset to zero rather
                // than keeping the previous camera's offset.
                if ( mCamCurrent.PerspectiveOffset != null )
                {
                    mPerspectiveOffset.x        = mCamCurrent.PerspectiveOffset.x;
                    mPerspectiveOffset.y        = mCamCurrent.PerspectiveOffset.y;
                }
                else
                {
                    mPerspectiveOffset.x = 0f;
                    mPerspectiveOffset.y = 0f;
                }
			}
			else
			{
				// Direct mode: the chosen camera renders while the master stays off, and the
				// globals are written onto the chosen camera itself.
				mCamMaster.enabled = false;
				mDefaultListener.enabled = false;
				
				mCamCurrent.transform.tag = "MainCamera";
				mCamCurrent.EnableAsMaster(true);

				if ( mUseGlobalClearFlags == true )
				{
					mCamCurrentCam.clearFlags = mGlobalClearFlags;
				}
				if ( mUseGlobalClipPlanes == true )
				{
					mCamCurrentCam.nearClipPlane 	= mGlobalNearClip;
					mCamCurrentCam.farClipPlane 	= mGlobalFarClip;
				}
				if ( mUseGlobalLayerCullDistances == true )
				{
					mCamCurrentCam.layerCullDistances = mGlobalLayerCullDistances;
				}
			}
		}
		
		public void DeactivateAllCameras()
		{
			foreach(CameraHelper cam in cameras)
			{
				if(cam != null) {
					if(mUseMasterCamera) {
						cam.EnableAsSlave( false );
					}
					else {
						cam.EnableAsMaster( false );
					}
				}
			}
		}
		public void DeactivateAllCameraObjects()
		{
			foreach(CameraHelper cam in cameras)
			{
				if(cam != null) {
					cam.gameObject.SetActive(false);
				}
			}
		}
		
		void LateUpdate()
		{
			UpdateCamera(Time.deltaTime);
		}
		
		void UpdateCamera(float deltaTime)
		{
			if ( mUseMasterCamera == false ) return;

			if ( mCamCurrent == null ) return;
			
			// save the last frame's value for position, because we want to compute velocity
			mCurPositionLastFrame = mCurPosition;
			
			if ( mAlpha < 1f )
			{
				mTimer -= deltaTime;
				// The blend factor eases toward 1 over about mTransitionTime seconds, using the
				// passed deltaTime.
				mAlpha = Mathf.SmoothDamp( mAlpha, 1f, ref mSmoothVel, mTransitionTime, Mathf.Infinity, deltaTime );
				
				// The previous pose keeps drifting at its stored velocity, so a moving camera does
				// not appear to stop at the switch.
				mPrevPosition += mPrevVelocity * deltaTime;
				
				mCurFov			= Mathf.Lerp ( mPrevFov			, mCamCurrent.Cam.fieldOfView	, mAlpha );
				mCurPosition 	= Vector3.Lerp ( mPrevPosition	, mCamCurrent.transform.position	, mAlpha );
				mCurRotation 	= Quaternion.Lerp ( mPrevRotation, mCamCurrent.transform.rotation	, mAlpha );
			}
			else
			{
				mCurFov 		= mCamCurrent.Cam.fieldOfView;
				mCurPosition 	= mCamCurrent.transform.position;
				mCurRotation 	= mCamCurrent.transform.rotation;				
                // Setting last frame equal to this frame makes the velocity zero once blending is
                // over, so a later switch from a settled camera starts with no drift.
                mCurPositionLastFrame = mCurPosition;
            }
			// Velocity divides by EvTime.deltaGameTime, not the deltaTime used above; e.g. moving
			// 1 unit in 0.05 s gives 20 units per second.
			if ( EvTime.deltaGameTime > 0f )
			{
				mCurVelocity 		= ( mCurPosition - mCurPositionLastFrame ) / EvTime.deltaGameTime;
			}
			
			mCamMaster.fieldOfView = mCurFov;
			mCamMaster.transform.position = mCurPosition;
			mCamMaster.transform.rotation = mCurRotation;
		}
        
        /// <summary>
        /// This method and CopyStaticParams copy the current camera's pose and field of view, or
        /// its cull distances and clip planes, straight onto the master without blending.
        /// </summary>
        void CopyDynamicParams()
        {
            mCamMaster.transform.position = mCamCurrent.transform.position;
            mCamMaster.transform.rotation = mCamCurrent.transform.rotation;
            mCamMaster.fieldOfView = mCamCurrent.Cam.fieldOfView;
        }
        void CopyStaticParams()
        {
            mCamMaster.layerCullDistances   = mCamCurrent.Cam.layerCullDistances;
            mCamMaster.nearClipPlane        = mCamCurrent.Cam.nearClipPlane;
            mCamMaster.farClipPlane         = mCamCurrent.Cam.farClipPlane;
        }
        //FIND
		public int NumCameras()
		{
			return(cameras.Count);
		}
		public CameraHelper Find(string name)
		{
			foreach(CameraHelper cam in cameras)
			{
				if(cam == null)
					continue;
				if(cam.gameObject.name == name) 
				{
					return(cam);
				}
			}
			return(null);
		}
		public CameraHelper Find(CameraHelper newCam)
		{
			foreach(CameraHelper cam in cameras)
			{
				if(cam == null)
					continue;
				if(cam == newCam) 
				{
					return(cam);
				}
			}
			return(null);
		}
		/// <summary>
		/// Returns the camera after cur, wrapping around to the first. With three cameras and cur
		/// at index 2, the result is cameras[0]. A null cur gives the first camera, and one not in
		/// the list gives null.
		/// </summary>
		public CameraHelper CycleCamera(CameraHelper cur, int category) 
		{
			if(cur == null)
				return(cameras[0]);
			
			int ndx = 0; 
			while (cameras[ndx] != cur) 
			{ 
				ndx++; 
				if (ndx == cameras.Count) 
				{
					return(null);
				}
			}
				
			if (ndx == cameras.Count - 1) 
			{
				return(cameras[0]);
			}
			else 
			{
				return( cameras[ndx+1] );
			}	
		}
		public CameraHelper GetCurCamera()
		{
			return( mCamCurrent );	
		}
	}
}
