/*
 * Draws a bullet tracer as a stretched quad between a moving tail point and a head transform, and
 * returns it to the PoolManager pool named ProjectileBullet when done. Initialize places the tail
 * at the head and starts the emit timer. Each frame the tail drifts with the platform velocity,
 * and while emitting the quad is rebuilt and its grey level changes. After the emit time or a
 * Shutdown call, alpha fades to zero and the trail despawns. Triangle, normal and second-UV arrays
 * are static and shared by all trails.
 */
using UnityEngine;
using PathologicalGames;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class BulletTrail2 : MonoBehaviour
{
	public Transform mHeadObj;
	public Transform mTailObj;

	[MinMaxRange( 0.0f, 2.0f )]
	public FloatRange	mEmitTime;

	[MinMaxRange( 0.0f, 2.0f )]
	public FloatRange	mFadeTime;

	public float		mHeadWidth;
	public float		mTailExpandRate;

	private Vector3		mTailVelocity;

	private Vector3		mTailPos;
	private float 		mCurEmitTime;
	private float 		mCurFadeTime;

	private MeshFilter	mMeshFilter;
	private MeshRenderer mMeshRenderer;
	private Vector3		mHeadPos;

	private Vector3[] 	mVerts;
	private Vector2[]	mUV1;
	private Mesh		mMesh;
	private Material 	mMaterial;

	private float 		mTimer;

	private static Vector3[] gNormals;
	private static Vector2[] gUV2;
	private static int[] 	gTris;
	private static float 	gVSize = 0.25f;


	private enum STATE
	{
		EMITTING,
		FADING,
		DONE
	}

	private STATE mState;

	private Color mColorInitial;
	private Color mColorCurrent;
	private float mUOffset;

	private float mEndColor;
	private float mStartColor;

	private void Awake ()
	{
		mMeshFilter = GetComponent<MeshFilter>();
		mMeshRenderer = GetComponent<MeshRenderer>();
		mMaterial = mMeshRenderer.material;
		mColorInitial = mMaterial.color;

		ConstructGlobalData();
		ConstructMemberData();
	}

	public void Despawn ()
	{
		PoolManager.Pools["ProjectileBullet"].Despawn( transform );
	}

	public void Initialize ( GameObject head, GameObject tail, Vector3 platformVelocity )
	{
		mHeadObj = head.transform;
		mTailObj = tail.transform;
		mTailPos = mHeadObj.position;
		transform.position = mHeadObj.position;

		mTailVelocity = platformVelocity;

		mState = STATE.EMITTING;
		mCurEmitTime = mEmitTime.random;
		mTimer = mCurEmitTime;
	}

	public void Shutdown ()
	{
		mState = STATE.FADING;
		mCurFadeTime = mFadeTime.random;
		mTimer = mCurFadeTime;
	}

	private void Update ()
	{
		mTimer -= Time.deltaTime;

		// The tail advances at 0.8 times the platform velocity, and the quad spans from this tail
		// to the head's current position.
		mTailPos += ( mTailVelocity * Time.deltaTime * 0.8f );
		mHeadPos = mHeadObj.position;

		// The object sits at the tail, so vertices 0 and 3 stay at the local origin while 1 and 2
		// are offset by the tail-to-head vector, each pair split by ±mHeadWidth in y.
		transform.position = mTailPos;
		Vector3 dir = mHeadPos - mTailPos;

		if( mState == STATE.EMITTING )
		{
			float size = dir.magnitude;

			mVerts[0].x = 0f;
			mVerts[0].y = mHeadWidth;
			mVerts[0].z = 0f;

			mVerts[3].x = 0f;
			mVerts[3].y = -mHeadWidth;
			mVerts[3].z = 0f;

			mVerts[1].x = dir.x;
			mVerts[1].y = dir.y + mHeadWidth;
			mVerts[1].z = dir.z;

			mVerts[2].x = dir.x;
			mVerts[2].y = dir.y - mHeadWidth;
			mVerts[2].z = dir.z;

			const float UV_DENSITY = 0.02f;
			// U at the head end grows with length: a 50-unit trail gives 50 × 0.02 = 1 texture
			// repeat past mUOffset.
			mUV1[1].x = ( size * UV_DENSITY ) + mUOffset;
			mUV1[2].x = ( size * UV_DENSITY ) + mUOffset;
			
			mMesh.vertices = mVerts;
			mMesh.uv = mUV1;
			mMesh.RecalculateBounds();
			mMesh.UploadMeshData( false );

			float percent = mTimer / mCurEmitTime;
			percent = Mathf.Clamp01( percent );
			// The fraction falls from 1 to 0 over the emit time, so the grey level starts at
			// mEndColor (0.2 to 0.4) and brightens toward mStartColor (0.5 to 1.0).
			float rgb = Mathf.Lerp( mStartColor, mEndColor, percent );
			mColorCurrent.a = mColorInitial.a;
			mColorCurrent.r = rgb;
			mColorCurrent.g = rgb;
			mColorCurrent.b = rgb;

			if( mTimer < 0f )
			{
				mState = STATE.FADING;
				mCurFadeTime = mFadeTime.random;
				mTimer = mCurFadeTime;
			}
		}
		else if( mState == STATE.FADING )
		{
			float percent = mTimer / mCurFadeTime;
			percent = Mathf.Clamp01( percent );
			// Only alpha fades here; the grey level from the last emitting frame is kept.
			mColorCurrent.a = mColorInitial.a * percent;

			if( mTimer < 0f )
			{
				// After despawning, the DONE state skips both branches until Initialize sets
				// EMITTING again.
				Despawn();
				mState = STATE.DONE;
			}
		}
		mMaterial.color = mColorCurrent;
	}

	private void ConstructMemberData ()
	{
		mVerts = new Vector3[4];

		mVerts[0].x = 0f;
		mVerts[0].y = mHeadWidth;
		mVerts[0].z = 0f;

		mVerts[3].x = 0f;
		mVerts[3].y = -mHeadWidth;
		mVerts[3].z = 0f;

		// Picks one of four texture rows of height 0.25 in V; for example, index 2 spans V from
		// 0.5 to 0.75.
		int index = Random.Range( 0, 4 );
		float height = gVSize * index;

		mUOffset = Random.Range( 0.0f, 1.0f );

		mUV1 = new Vector2[4];
		mUV1[0] = new Vector2( mUOffset, 		height );
		mUV1[1] = new Vector2( 1f + mUOffset, 	height );
		mUV1[2] = new Vector2( 1f + mUOffset, 	height + gVSize );
		mUV1[3] = new Vector2( mUOffset, 		height + gVSize );

		mMesh = new Mesh();
		mMesh.vertices = mVerts;
		mMesh.triangles = gTris;
		mMesh.normals = gNormals;
		mMesh.uv = mUV1;
		mMesh.uv2 = gUV2;

		// Grey levels and the UV offset are drawn once in Awake, so a pooled trail keeps them each
		// time it is reused.
		mStartColor = Random.Range( 0.5f, 1.0f );
		mEndColor = Random.Range( 0.2f, 0.4f );
		mMeshFilter.mesh = mMesh;
	}

	private void ConstructGlobalData ()
	{
		// The arrays are built only for the first trail, and later instances reuse the same static
		// arrays.
		if( gTris != null )
			return;

		gTris = new int[6];

		gNormals = new Vector3[4];

		gTris[0] = 0;
		gTris[1] = 1;
		gTris[2] = 2;
		gTris[3] = 0;
		gTris[4] = 2;
		gTris[5] = 3;

		gNormals[0] = Vector3.up;
		gNormals[1] = Vector3.up;
		gNormals[2] = Vector3.up;
		gNormals[3] = Vector3.up;

		gUV2 = new Vector2[4];
		gUV2[0] = new Vector2( 0.01f, 0f );
		gUV2[1] = new Vector2( 1f, 0f );
		gUV2[2] = new Vector2( 1f, 1f );
		gUV2[3] = new Vector2( 0.01f, 1f );
	}
}
