/*
 * Builds a one-unit quad in the local XY plane at Start, with a corner at the origin and UVs equal
 * to the vertex positions, and assigns it to the MeshFilter expected on the same object.
 */
using UnityEngine;

public class BillboardMesh : MonoBehaviour
{
	private Vector3[]	mVerts;
	private Vector2[]	mUv;
	private int[] 		mTris;

	private Mesh		mMesh;
	private MeshFilter 	mMeshFilter;

	private void Start ()
	{
		mMeshFilter = GetComponent<MeshFilter>();

		mVerts = new Vector3[4];
		mUv = new Vector2[4];
		mTris = new int[6];

		mUv[0] = new Vector2( 1f, 0f );
		mUv[1] = new Vector2( 0f, 0f );
		mUv[2] = new Vector2( 0f, 1f );
		mUv[3] = new Vector2( 1f, 1f );

		mVerts[0].x = 1f;
		mVerts[0].y = 0f;
		mVerts[0].z = 0f;

		mVerts[1].x = 0f;
		mVerts[1].y = 0f;
		mVerts[1].z = 0f;

		mVerts[2].x = 0f;
		mVerts[2].y = 1f;
		mVerts[2].z = 0f;

		mVerts[3].x = 1f;
		mVerts[3].y = 1f;
		mVerts[3].z = 0f;

		// The two triangles 0-1-2 and 0-2-3 share the diagonal from vertex 0 to vertex 2.
		mTris[0] = 0;
		mTris[1] = 1;
		mTris[2] = 2;
		mTris[3] = 0;
		mTris[4] = 2;
		mTris[5] = 3;

		mMesh = new Mesh();
		mMesh.vertices = mVerts;
		mMesh.uv = mUv;
		mMesh.triangles = mTris;
		mMeshFilter.mesh = mMesh;
		mMesh.RecalculateBounds();
		// Passing false keeps the mesh data readable on the CPU after upload.
		mMesh.UploadMeshData( false );
	}
}
