using UnityEngine;

/// <summary>
/// Runs in edit mode as well, so the offset can be seen while placing the object. mTarget must be
/// assigned.
/// </summary>
[ExecuteInEditMode]
public class SnapToTransform : MonoBehaviour 
{
	public Transform mTarget ;
	public Vector3 mOffset ;

	void Start () 
	{
		gameObject.transform.position = mTarget.transform.position + mOffset ;
	}
	
	void Update () 
	{
		gameObject.transform.position = mTarget.transform.position + mOffset ;
	}
}
