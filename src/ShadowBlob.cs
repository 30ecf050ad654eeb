/*
 * Lays a flat quad on the terrain or water beneath a target transform, along the sun light's
 * direction, as a fake shadow. It turns to match the hit surface's normal and the target's
 * heading. It grows with distance and is hidden when the ground is too far away. Start builds the
 * mesh and finds the light, and Update repeats the raycast every frame.
 */
using UnityEngine;

public class ShadowBlob : MonoBehaviour
{
	public Transform mBlobOffset ;
	public float mMinScale = 1.0f ;
	public float mMaxScale = 10.0f ;
	public float mMinDistance = 5.0f ;
	public float mMaxDistance = 300.0f ;
	public float mOffset = 0.5f ;
	public float mSpeed = 10.0f ;

	public static readonly int ShadowCollisionMask ;

	LayerMask mTerMask = new LayerMask() ;

	private Transform mLight ;
	private MeshRenderer mMeshRenderer ;
	private MeshFilter mMeshFilter ;
	private Mesh mMesh ;
	private Vector3 mFinalScale ;

	private bool mFirstTimeSetup = false ;

	void Start ()
	{
		mMeshRenderer = GetComponent<MeshRenderer>();
		mMeshFilter = GetComponent<MeshFilter>();
		// Only colliders on these two layers can catch the shadow, so the aircraft and other
		// objects never block the ray.
		mTerMask = LayerMask.GetMask( new string[] { "Terrain", "Water" } ) ;
		CreateMesh() ;
		TryFindSun();

		mFirstTimeSetup = true ;
	}

	private void TryFindSun()
	{
		mLight = null ;
		Light[] all = FindObjectsOfType<Light>() ;
		
		for (int i = 0; i < all.Length; ++i)
		{
			// The loop does not stop at the first match, so if several lights are named Sun, the
			// last one found is used.
			if (all[i].name == "Sun")
			{
				mLight = all[i].transform ;
			}
		}
	}
	
	void Update ()
	{
		if (mBlobOffset == null) 
		{
			Debug.Log("No airplane.") ;
			return ;
		}
		
		if (mLight == null)
		{
			Debug.Log("Cannot find Sun Light for shadow.") ;
			return ;
		}
		
		RaycastHit hit ;
		// The ray is cast from the target along the light's forward axis, not straight down, so
		// the blob slides sideways as the sun angle changes. If nothing is hit, the blob keeps its
		// last position and visibility.
		if (Physics.Raycast(mBlobOffset.position, mLight.forward, out hit, float.PositiveInfinity, mTerMask))
		{
			if (hit.distance > mMaxDistance)
			{
				mMeshRenderer.enabled = false ;
				return ;
			}
			
			mMeshRenderer.enabled = true ;
			transform.position = hit.point + (Vector3.up * mOffset) ;

			// On the first hit after Start, the blob snaps to the surface normal. Later hits blend
			// toward the normal at mSpeed per second, which smooths out bumps in the terrain.
			if (mFirstTimeSetup)
			{
				transform.up = hit.normal ;
			}
			else
			{
				transform.up = Vector3.Slerp(transform.up, hit.normal, mSpeed * EvTime.deltaGameTime) ;
			}


			// check heading
			transform.Rotate( 0.0f, mBlobOffset.eulerAngles.y, 0.0f ) ;

			// Update scale	from 1m to 10m.
			float ratio = (Mathf.Clamp( hit.distance, mMinDistance, mMaxDistance ) - mMinDistance) / mMaxDistance ;
			// With the defaults, a hit at 5 units or closer gives a ratio of 0 and a uniform scale
			// of 1. Greater distances raise the ratio and the scale up to the mMaxDistance clamp.
			mFinalScale.x = Mathf.Lerp(mMinScale, mMaxScale, ratio) ;
			mFinalScale.y = mFinalScale.x ;
			mFinalScale.z = mFinalScale.x ;
			transform.localScale = mFinalScale ;

			mFirstTimeSetup = false ;
		}
	}
	
	private void CreateMesh()
	{
		Vector3[] vertices =
		{
			new Vector3(-0.5f, 0,  0.5f),
			new Vector3( 0.5f, 0,  0.5f),
			new Vector3( 0.5f, 0, -0.5f),
			new Vector3(-0.5f, 0, -0.5f),
		};
		
		Vector2[] uv = 
		{
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(1, 0),
			new Vector2(0, 0)
		};
		
		int[] triangles =
		{
			0,1,2,
			0,2,3
		};
		
		mMesh = new Mesh();
		mMesh.vertices = vertices;
		mMesh.uv = uv;
		mMesh.triangles = triangles;
		mMesh.RecalculateNormals();
		mMesh.RecalculateBounds();
		
		// The mesh the filter already held is destroyed before it is replaced, so each blob keeps
		// only its own generated quad.
		Object.Destroy(mMeshFilter.mesh);
		mMeshFilter.mesh = mMesh;
	}
}
