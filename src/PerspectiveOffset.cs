using UnityEngine;

/// <summary>
/// Lens shift of the camera on this object, in viewport units: x moves the projection centre
/// sideways, y up. CameraManager copies the active camera's offset onto the master camera.
/// </summary>
public class PerspectiveOffset : MonoBehaviour
{
	public float x;
	public float y;
}
