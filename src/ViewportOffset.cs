/*
 * Each LateUpdate rebuilds the camera's view matrix from its transform, shifted by offset along
 * the camera's own axes. The -1 z scale matches camera space, where forward is negative z.
 */
using UnityEngine;

public class ViewportOffset : MonoBehaviour
{
	public Vector3 offset = new Vector3(0.0f, 1.0f, 0);

	private Camera mCamera;

	void Start()
	{
		mCamera = GetComponent<Camera>();
	}

	void LateUpdate()
	{
		Vector3 v = new Vector3(-offset.x, -offset.y, offset.z);
		Matrix4x4 cube_matrix = Matrix4x4.TRS(v, Quaternion.identity, new Vector3(1.0f, 1.0f, -1.0f));
		mCamera.worldToCameraMatrix = cube_matrix * transform.worldToLocalMatrix;
	}
}
