using UnityEngine;

namespace eV
{
	/// <summary>
	/// Its Camera is disabled on Awake, so it never renders itself. CameraBlender only reads its
	/// transform and field of view.
	/// </summary>
	[RequireComponent (typeof(Camera))]
	public class CameraBlenderSource : MonoBehaviour 
	{
		Camera 			mCamera;

		// Use this for initialization
		void Awake () 
		{
			mCamera = GetComponent<Camera>();
			mCamera.enabled = false;
		}
		
		// Use this for initialization
		void Start () 
		{
		}
		
		// Update is called once per frame
		void LateUpdate () 
		{
		}
	}
}
