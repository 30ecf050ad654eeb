/*
 * Registers a camera object with the eV.CameraManager singleton and gives the manager switches to
 * make it either the rendering camera or a silent pose source. Awake caches the Camera,
 * AudioListener, FlareLayer and PerspectiveOffset and registers once. It then either asks the
 * manager to activate this camera or deactivates its own object. While switching cameras, the
 * manager calls EnableAsMaster or EnableAsSlave on it.
 */
using UnityEngine;

using UnityEngine.Events;

public class CameraHelper : MonoBehaviour 
{
	public bool					activateOnAwake;
    public UnityEvent           mOnActivate;

    /// <summary>
    /// One entry per Unity layer, 32 in all.
    /// </summary>
    public float[]              cullDistances = new float[32];

	AudioListener				mAudioListener;
	Camera						mCam;
    PerspectiveOffset           mPerspectiveOffset;
	FlareLayer					mFlareLayer;
	eV.CameraManager			mCameraManager;

    public Camera                   Cam { get { return mCam; } }
    public PerspectiveOffset        PerspectiveOffset { get { return mPerspectiveOffset; } }

	public	bool				mLockRotZ;

    void Awake()
	{
		mCam				= GetComponent<Camera>();
		mAudioListener		= GetComponent<AudioListener>();
		mFlareLayer			= GetComponent<FlareLayer>();
        mPerspectiveOffset  = GetComponent<PerspectiveOffset>();

		AddCameraToManager();

		if ( activateOnAwake == true )
		{
			Activate();
		}
		else
		{
			// A deactivated object does not get Start until it is turned on again.
			gameObject.SetActive(false);
		}
	}
	// Use this for initialization
	void Start () 
	{
		AddCameraToManager();

		if ( activateOnAwake == true )
		{
			Activate();
		}
	}
	
	void OnDestroy()
	{
		if ( eV.CameraManager.instance != null ) 
        {
			eV.CameraManager.instance.RemoveCamera(this);
		}
	}
	public void Activate()
	{
		AddCameraToManager();
		eV.CameraManager.instance.Activate( this, eV.CameraManager.Transition.IMMEDIATE );
	}
	// Update is called once per frame
	void Update () 
	{
		// Zeroing roll keeps pitch and yaw, e.g. angles (10, 45, 3) become (10, 45, 0).
		if ( mLockRotZ == true )
		{
			// handle gimbal lock on rotation of Z
			Vector3	euler = transform.localRotation.eulerAngles;
			euler.z = 0f;
			transform.localRotation = Quaternion.Euler(euler);
		}
	}
	
	void AddCameraToManager()
	{
		// The cached manager stops this helper from being added to the list twice across Awake,
		// Start and Activate.
		if ( mCameraManager != null )
		{
			return;
		}
		mCameraManager = eV.CameraManager.instance;
		if ( mCameraManager != null )
		{
			mCameraManager.AddCamera(this);
		}
	}
	public void EnableAsMaster( bool flag )
	{
		if ( mCam != null )
		{
			mCam.enabled			= flag;
		}
		if ( mAudioListener != null )
		{
			mAudioListener.enabled	= flag;
		}
		if ( mFlareLayer != null )
		{
			mFlareLayer.enabled 	= flag;
		}
		if ( flag == true )
		{
			if ( mOnActivate != null )
			{
				mOnActivate.Invoke();
			}
		}
	}
	/// <summary>
	/// Only true has an effect: the camera's own Camera, listener and flare layer go off, so the
	/// manager's master camera renders from this object's pose.
	/// </summary>
	public void EnableAsSlave( bool flag )
	{
		if ( flag == false )
		{
			return;	
		}
		if ( mCam != null )
		{
			mCam.enabled			= false;
		}
		if ( mAudioListener != null )
		{
			mAudioListener.enabled	= false;
		}
		if ( mFlareLayer != null )
		{
			mFlareLayer.enabled 	= false;
		}
		if ( mOnActivate != null )
		{
			mOnActivate.Invoke();
		}
	}
}
