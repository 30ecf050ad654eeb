using UnityEngine;

//! @class CloudRotator
//! @brief Updates the positions of several clouds to parallax the terrain.
//!        Renders the clouds as a single moving mesh.
[ExecuteInEditMode]
public class CloudRotator : MonoBehaviour
{
    public bool mDepthSort = true;  //! Should sort the clouds by distance from camera

    public int mNumClouds;                             //! Number of clouds in the mesh

    public Vector3 mBounds;                             //! The bounds for clouds being rendered - should typically be larger than the width and height

    [MinMaxRange(10.0f, 1000.0f)]
    public FloatRange mWidth;               //! the range of widths for the clouds

    [MinMaxRange(10.0f, 1000.0f)]
    public FloatRange mHeight;              //! the range of heights for the clouds

    public CloudInf[] mCloudInf;                        //! Information about each cloud being rendered

    public MeshFilter mMeshFilter;

    [Header("Animation")]
    public FloatRange mXSpeed;              //! Wind speed
    public FloatRange mZSpeed;              //! Wind speed

    private Vector3[] mVerts;                           //! Storage for mesh verts
    private Vector2[] mUVs;                             //! Storage for mesh UVs
    private int[] mIndices;                             //! Storage for mesh indices
    private Vector3[] mNormals;                         //! Storage for mesh normals

    private Mesh mMesh;                                 //! Mesh being generated
    private Transform mCurCameraTrans;                          //! Curent Transform expected to be used when rendering
    private float[] mDistance;

    private float mSpeedCurX;
    private float mSpeedCurZ;

    //------------------------------------------------------------
    //! @class CloudInf
    //! @brief Contains information about a cloud
    public struct CloudInf
    {
        public float width;             //! Width of the cloud in world coordinates
        public float height;            //! Height of the cloud in world coordinates
        public Vector3 pos;             //! Position of the cloud in world coordinates
        public float distSquared;

        /// <summary>
        /// Returns -1 when this cloud is farther, so sorting puts the farthest cloud first and the
        /// mesh is drawn back to front.
        /// </summary>
        public int CompareTo(CloudInf o)
        {
            if (distSquared > o.distSquared)
            {
                return -1;
            }
            else if (distSquared < o.distSquared)
            {
                return 1;
            }

            return 0;
        }
    }

    [Sirenix.OdinInspector.Button(Sirenix.OdinInspector.ButtonSizes.Small)]
    public void BtnRebuild()
    {
        Rebuild();
    }

    void Awake()
    {
        // Overwrites any filter set in the inspector, so a MeshFilter must sit on this same
        // object.
        mMeshFilter = GetComponent<MeshFilter>();
    }

    void Start()
    {
        Rebuild();
    }

    void Update()
    {
        // Only positions move here; vertices follow in UpdateMesh. At speed 5 and a game delta of
        // 0.02, a cloud drifts 0.1 units per frame.
        for (int i = 0; i < mNumClouds; i++)
        {
            mCloudInf[i].pos.x += EvTime.deltaGameTime * mSpeedCurX;
            mCloudInf[i].pos.z += EvTime.deltaGameTime * mSpeedCurZ;
        }
    }

    void OnWillRenderObject()
    {
        if (Camera.current != null)
        {
            // Camera.current is only meaningful inside render callbacks, so each camera rendering
            // this object gets its own sort and facing.
            mCurCameraTrans = Camera.current.transform;
        }
        else
        {
            mCurCameraTrans = null;
        }

        //! Depth sort + re-generation of mesh needed to be done
        //! sync'ly with rendering, so it should be in this method 
        //! called OnWillRenderObject.
        UpdateMesh();
    }

    //------------------------------------------------------------

    public void Rebuild()
    {
        // Order matters: MakeRandomClouds sizes mCloudInf, BuildMesh sizes every buffer from the
        // same mNumClouds, and UpdateMesh needs the mesh BuildMesh creates. Changing mNumClouds
        // needs a Rebuild.
        MakeRandomClouds();
        BuildMesh();
        UpdateMesh();

        mSpeedCurX = mXSpeed.random;
        mSpeedCurZ = mZSpeed.random;
    }

    //------------------------------------------------------------
    //! @brief Makes random clouds

    void MakeRandomClouds()
    {
        mCloudInf = new CloudInf[mNumClouds];

        for (int cloud = 0; cloud < mNumClouds; cloud++)
        {
            mCloudInf[cloud].width = mWidth.random;
            mCloudInf[cloud].height = mHeight.random;
            // Clouds fill a box of size mBounds centred on this transform; mBounds.x of 2000 gives
            // x offsets from -1000 to 1000.
            mCloudInf[cloud].pos.x = transform.position.x + UnityEngine.Random.Range(-0.5f, 0.5f) * mBounds.x;
            mCloudInf[cloud].pos.y = transform.position.y + UnityEngine.Random.Range(-0.5f, 0.5f) * mBounds.y;
            mCloudInf[cloud].pos.z = transform.position.z + UnityEngine.Random.Range(-0.5f, 0.5f) * mBounds.z;
        }
    }

    //------------------------------------------------------------
    //! @brief Builds mesh for cloud to be rendered in
    void BuildMesh()
    {
        //! Generate vertice's storage
        mVerts = new Vector3[mNumClouds * 4];
        // Four vertices per cloud, all with an upward normal.
        mNormals = new Vector3[mNumClouds * 4];

        for (int i = 0; i < mNumClouds * 4; i++)
        {
            mNormals[i].Set(0.0f, 1.0f, 0.0f);
        }

        //! Generate index buffer
        //! single cloud is 2 triangles - facing up.
        mIndices = new int[mNumClouds * 6];
        int curIndex = 0;

        for (int cloud = 0; cloud < mNumClouds; cloud++)
        {
            // Cloud k uses vertices 4k to 4k+3 as triangles (0,1,2) and (0,2,3); cloud 2 gets
            // indices 8,9,10,8,10,11.
            mIndices[curIndex] = (cloud * 4);
            curIndex++;
            mIndices[curIndex] = (cloud * 4 + 1);
            curIndex++;
            mIndices[curIndex] = (cloud * 4 + 2);
            curIndex++;
            mIndices[curIndex] = (cloud * 4);
            curIndex++;
            mIndices[curIndex] = (cloud * 4 + 2);
            curIndex++;
            mIndices[curIndex] = (cloud * 4 + 3);
            curIndex++;
        }

        //! Generate UV cooridnate storage
        mUVs = new Vector2[mNumClouds * 4];

        //! Generate UVs

        curIndex = 0;

        for (int cloud = 0; cloud < mNumClouds; cloud++)
        {
            // Every cloud samples the same rectangle of the texture, 0 to 0.5 across and 0 to 0.25
            // up.
            mUVs[curIndex].x = 0.0f;
            mUVs[curIndex].y = 0.0f;
            curIndex++;
            mUVs[curIndex].x = 0.5f;
            mUVs[curIndex].y = 0.0f;
            curIndex++;
            mUVs[curIndex].x = 0.5f;
            mUVs[curIndex].y = 0.25f;
            curIndex++;
            mUVs[curIndex].x = 0.0f;
            mUVs[curIndex].y = 0.25f;
            curIndex++;
        }

        // Vertices are all zero until UpdateMesh places them.
        mMesh = new Mesh();
        mMesh.vertices = mVerts;
        mMesh.triangles = mIndices;
        mMesh.normals = mNormals;
        mMesh.uv = mUVs;

        mMeshFilter.mesh = mMesh;
    }

    void UpdateMesh()
    {
        //! Generate Look direction rotation
        Quaternion look = new Quaternion();
        Vector3 botLeft = Vector3.zero;
        Vector3 botRight = Vector3.zero;
        Vector3 topRight = Vector3.zero;
        Vector3 topLeft = Vector3.zero;

        //! sort the clouds by distance from current camera,
        //! so that we can render in back to front order

        if (mDepthSort && mCurCameraTrans != null)
        {
            for (int i = 0; i < mNumClouds; i++)
            {
                Vector3 v = mCurCameraTrans.position - mCloudInf[i].pos;
                mCloudInf[i].distSquared = v.sqrMagnitude;
            }

            // Sorts mCloudInf in place, so a cloud's index can change from frame to frame.
            System.Array.Sort(mCloudInf, delegate (CloudInf x, CloudInf y) { return x.CompareTo(y); });
        }

        //! Each cloud is a quad
        int curVert = 0;
        for (int cloud = 0; cloud < mNumClouds; cloud++)
        {
            //! Set information
            if (mCurCameraTrans != null)
            {
                // Every quad faces along the camera's forward direction, not toward its position,
                // so all quads stay parallel to the view plane.
                look.SetLookRotation(mCurCameraTrans.rotation * Vector3.forward, Vector3.up);
            }
            else
            {
                // With no camera, quads lie flat in the world XY plane.
                look = Quaternion.identity;
            }

            // Width and height act as half extents: a width of 50 gives a quad 100 units across.
            botLeft.y = -mCloudInf[cloud].height;
            botLeft.x = -mCloudInf[cloud].width;

            botRight.y = -mCloudInf[cloud].height;
            botRight.x = mCloudInf[cloud].width;

            topRight.y = mCloudInf[cloud].height;
            topRight.x = mCloudInf[cloud].width;

            topLeft.y = mCloudInf[cloud].height;
            topLeft.x = -mCloudInf[cloud].width;

            mVerts[curVert] = mCloudInf[cloud].pos + (look * botLeft);
            curVert++;
            mVerts[curVert] = mCloudInf[cloud].pos + (look * botRight);
            curVert++;
            mVerts[curVert] = mCloudInf[cloud].pos + (look * topRight);
            curVert++;
            mVerts[curVert] = mCloudInf[cloud].pos + (look * topLeft);
            curVert++;
        }

        mMesh.vertices = mVerts;
        // Vertices move every frame, so bounds must be recomputed or culling would use the old
        // box.
        mMesh.RecalculateBounds();
        // Passing false keeps the CPU copy so the vertices can be rewritten next frame.
        mMesh.UploadMeshData(false);
    }
}
