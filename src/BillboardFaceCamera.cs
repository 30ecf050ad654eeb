using UnityEngine;

/// <summary>
/// Turns the object's forward axis toward a camera in LateUpdate, after movement for the frame has
/// run.
/// </summary>
public class BillboardFaceCamera : MonoBehaviour
{
	public Camera mCamera;

	private void Start ()
	{
		UpdateToCamera();
	}

	private void LateUpdate ()
	{
		UpdateToCamera();
	}

	private void UpdateToCamera ()
	{
		Camera cam;
		if( mCamera == null )
			cam = Camera.current;
		else
			cam = mCamera;

		// This is a dirty little workaround to not
		// having to write a custom shader (sorry!)
		if( Camera.allCamerasCount > 0 )
			cam = Camera.allCameras[0];

		if( cam == null )
			return;
		transform.LookAt( cam.transform );
	}
}
