/*
 * Holds a camera at its starting local pose, aims it at mLookAtTarget each frame, then adds a
 * random Euler jitter within ±mGunsShakeMag on each axis. The jitter is re-rolled only while game
 * time is moving.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[RequireComponent(typeof(CameraHelper))]
public class CamGuns : CamBase
    {
        public Vector3 mGunsShakeMag;
        public float mGunsShakeFreq;
        public float mGunsShakeTime;
        public Transform mLookAtTarget;

        private Quaternion mLocalRotation;
        private Vector3 mLocalPosition;

        private float mGunsShakeTarget;
        private float mGunsShakeTimer;

        private Vector3 mGunsShakeCurrent;
        private float mGunsShakeVel;

        void Awake()
        {
            // The local pose captured here is restored every frame, so aiming and jitter start
            // fresh and never build up.
            mLocalPosition = transform.localPosition;
            mLocalRotation = transform.localRotation;
            mCamera = GetComponent<Camera>();
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            UpdateGunsShake();
            MattFollow();
        }

        void MattFollow()
        {
            Quaternion a = new Quaternion();
            a.eulerAngles = mGunsShakeCurrent;

            mCamera.transform.localRotation = mLocalRotation;
            mCamera.transform.localPosition = mLocalPosition;
            mCamera.transform.LookAt(mLookAtTarget);
            // Multiplying on the right turns the jitter about the camera's own axes after aiming.
            mCamera.transform.localRotation = mCamera.transform.localRotation*a;
        }

        void UpdateGunsShake()
        {
            // While game time is paused, the last jitter stays and holds the view still.
            if (EvTime.deltaGameTime > 0)
            {
                mGunsShakeCurrent.x = UnityEngine.Random.Range(-mGunsShakeMag.x, mGunsShakeMag.x);
                mGunsShakeCurrent.y = UnityEngine.Random.Range(-mGunsShakeMag.y, mGunsShakeMag.y);
                mGunsShakeCurrent.z = UnityEngine.Random.Range(-mGunsShakeMag.z, mGunsShakeMag.z);
            }
        }
    }
