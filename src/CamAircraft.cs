/*
 * Places and aims a camera around an aircraft every LateUpdate, using one of several follow
 * routines picked by mMode and then adding a player-driven orbit offset on top. SetTargetAircraft
 * points the camera, subject and target transforms at one aircraft and copies per-aircraft tuning
 * from its CamValues component. A second mode, MODE2, picks a PARAMS preset whose spherical camera
 * offset, target offset and field of view become the targets that Follow3 smooths toward.
 * MoveHorz, MoveVert and Zoom take pan, tilt and zoom input and restart a countdown, and
 * AutoRotateToOrigin eases those offsets back once the countdown ends. UpdateCamera runs the
 * auto-return first, then any pending preset reapply, then the placement routine, and finally the
 * orbit rotation.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Camera))]
[RequireComponent(typeof(CameraHelper))]
public class CamAircraft : CamBase
    {
        /// <summary>
        /// Chooses which placement routine UpdateCamera calls each frame.
        /// </summary>
        public enum MODE
        {
            MATT_FOLLOW = 0,
            ROGER1,
            FIXED,
            FOLLOW2,
            FOLLOW3
        }
        public MODE mMode = MODE.FOLLOW3;

        /// <summary>
        /// Follow parameters for MattFollow and Roger1, with angles in degrees; GetCameraParams
        /// overwrites them when the aircraft has a CamValues component.
        /// </summary>
        public Vector3  mLookAtOffset;
        public float mFollowElevation;
        public float mFollowAzimuth;
        public float mFollowRadius;

        public Vector3 mBombLookAtOffset;
        public float mBombElevation;
        public float mBombAzimuth;
        public float mBombRadius;

        /// <summary>
        /// SmoothDamp times for MattFollow's position offset and roll.
        /// </summary>
        public float mSmoothTime;
        public float mSmoothRollTime;
        /// <summary>
        /// Roll angle in degrees that MattFollow smooths toward the aircraft's roll and Roger1 sets
        /// directly.
        /// </summary>
        public float mRoll;
        private Vector3 mSmoothVelocity;
        private Vector3 mOffsetTarget;
        private Vector3 mOffsetCurrent;
        private float mTimeElapsed;

        [Header("Player Pan and Tilt")]
        public float mOffsetAzimuth;
        /// <summary>
        /// Player tilt in degrees; MoveVert clamps it to ±45.
        /// </summary>
        public float mOffsetElevation;
        /// <summary>
        /// Counts down from mOffViewTime after any pan, tilt or zoom input, and the auto-return to
        /// the origin waits until it runs out.
        /// </summary>
        public float mOffViewTimer;
        public float mOffViewTime = 2.0f;
        public float mLookAtFactor = 1.0f;
        public float mFollowRadiusFactor = 1.0f;
        public float mRollFactor = 1.0f;

        public float mPitchFxFactor = 0.5f;
        public float mRollFxFactor = 0.5f;
        private AircraftBase mAircraft;
        /// <summary>
        /// Eased copies of the pan and tilt offsets; RotateAroundPlane applies these rather than
        /// the raw input values.
        /// </summary>
        private float mOffsetAzimuthCur;
        private float mOffsetElevationCur;
        private float mSmoothVel;

        private float mRandXCur;
        private float mRandXTarget;
        private float mRandXVelocity;

        private float mRandYCur;
        private float mRandYTarget;
        private float mRandYVelocity;

        private float mRandTimer;
        private Vector3 mEulersCur;
        private Vector3 mEulersDelta;
        private Vector3 mEulersPrev;
        private Vector3 mEulersRate;


        private Transform mCameraSubject;
        private Transform mTargetSubject;
        private float mCameraOffsetElevation;
        private float mCameraOffsetAzimuth;
        private float mCameraOffsetRadius;
        /// <summary>
        /// Radius taken from CamValues, or -1 when there is none, so that SetCameraTargets falls
        /// back to the preset's radius.
        /// </summary>
        private float mRadiusOverride;
        private Vector3 mTargetOffsetCur;
        private Vector3 mTargetOffsetTarget;
        private Vector3 mTargetOffsetVel;
        private Vector3 mCameraOffsetCur;
        private Vector3 mCameraOffsetTarget;
        private Vector3 mCameraOffsetVel;
        private float mFovCur;
        private float mFovTarget;
        private float mFovVel;
        private float mRadiusCur;
        private float mRadiusTarget;
        private float mRadiusVel;
        /// <summary>
        /// Slerp rate per second for Follow3's rotation.
        /// </summary>
        public float mTestTime = 0.5f;
        private Vector3 mCamSourceTgt;
        private Vector3 mCamSourceCur;
        private Vector3 mCamSourceVel;
        private Quaternion mCamRotCur;

        [Serializable]
        public struct PARAMS
        {
            public float mCameraAzimuth;
            public float mCameraElevation;
            public float mCameraRadius;
            public Vector3 mTargetOffset;
            public float mFov;
        }

        public enum MODE2
        {
            NONE = 0,
            FOLLOW,
            GUNS,
            BOMB,
            CAMERA,
            ORBIT,
            CONTEXT
        }

        [Header("New Shit")]
        public MODE2 mMode2;
        public float mSmoothTime2;
        public PARAMS mFollowParams;
        public PARAMS mGunParams;
        public PARAMS mBombParams;
        public PARAMS mCameraParams;
        public PARAMS mOrbitParams;
        public PARAMS mContextParams;
        /// <summary>
        /// Extra offsets layered onto every preset; the Y offset is applied only while
        /// mParamsAltered is set.
        /// </summary>
        public float mElevationDelta;
        public float mOffsetYDelta;
        /// <summary>
        /// When set, the next UpdateCamera reapplies the current preset and then clears the flag.
        /// </summary>
        public bool mParamsAltered;

        public Vector3 mTargetPosAbs;
        /// <summary>
        /// When true, Follow3 looks at mTargetPosAbs in world space instead of at the subject's
        /// offset point.
        /// </summary>
        public bool mTargetAbs;

        protected override void OnEnable()
        {
            // The base call runs the tag lookup before the preset and the player view are set up.
            base.OnEnable();

            SetupMode2(mMode2);

            ResetView();
        }

        /// <summary>
        /// a must not be null; the override radius affects the targets only on the next SetupMode2,
        /// because GetCameraParams does not reapply the preset.
        /// </summary>
        public void SetTargetAircraft(AircraftBase a)
        {
            mAircraft       =   a;
            mTarget         =   a.transform;
            mCameraSubject  =   a.transform;
            mTargetSubject  =   a.transform;

            GetCameraParams();
        }

        void GetCameraParams()
        {
            var camVals = mAircraft.gameObject.GetComponent<CamValues>();

            if(camVals != null)
            {
                mRadiusOverride = camVals.mFollowRadius;
                mLookAtOffset = camVals.mLookAtOffset;
                mFollowElevation = camVals.mFollowElevation;
                mFollowAzimuth = camVals.mFollowAzimuth;
                mFollowRadius = camVals.mFollowRadius;
                mSmoothTime = camVals.mSmoothTime;
                mSmoothRollTime = camVals.mSmoothRollTime;
            }
            else
            {
                // -1 makes the "> 0" test in SetCameraTargets fail, so the preset radius is used.
                mRadiusOverride = -1.0f;
            }
        }

        void LateUpdate()
        {            
            UpdateCamera(EvTime.deltaUiTime);
        }

        void UpdateCamera(float deltaTime)
        {
            if (mTarget == null)
            {
                return;
            }

            AutoRotateToOrigin(deltaTime);

            if(mParamsAltered)
            {
                // SetupMode2 still sees mParamsAltered as true here and adds mOffsetYDelta, so the
                // flag must be cleared only afterwards.
                SetupMode2(mMode2);
                mParamsAltered = false;
            }

            switch (mMode)
            {
                case MODE.MATT_FOLLOW:      MattFollow(deltaTime);
                                            break;
                case MODE.FOLLOW2:          Follow2(deltaTime);
                                            break;
                case MODE.FOLLOW3:          Follow3(deltaTime);
                                            break;
                case MODE.ROGER1:           Roger1(deltaTime);
                                            break;
                case MODE.FIXED:            Fixed();
                                            break;
            }

            // Runs after placement because it rotates the camera that was just placed around the
            // target.
            RotateAroundPlane();
        }

        public void SetMode2(MODE2 m)
        {
            // Returning here stops a repeat call from resetting targets that are already in use.
            if (mMode2 == m)
            {
                return;
            }

            mMode2 = m;

            SetupMode2(mMode2);
        }

        void SetupMode2(MODE2 m)
        {
            // NONE leaves the previous targets as they are.
            switch (m)
            {
                case MODE2.FOLLOW:
                    SetCameraTargets(mFollowParams);
                    break;
                case MODE2.GUNS:
                    SetCameraTargets(mGunParams);
                    break;
                case MODE2.BOMB:
                    SetCameraTargets(mBombParams);
                    break;
                case MODE2.CAMERA:
                    SetCameraTargets(mCameraParams);
                    break;
                case MODE2.ORBIT:
                    SetCameraTargets(mOrbitParams);
                    break;
                case MODE2.CONTEXT:
                    SetCameraTargets(mContextParams);
                    break;
                default: break;
            }

        }

        void SetCameraTargets(PARAMS p)
        {
            float rad;

            // Example: with an override of 12 the radius is 12 whatever the preset says; with -1
            // or 0 the preset radius is used.
            if(mRadiusOverride > 0)
            {
                rad = mRadiusOverride;
            }
            else
            {
                rad = p.mCameraRadius;
            }

            mTargetOffsetTarget = p.mTargetOffset;

            if(mParamsAltered)
            {
                // p is a struct passed by value, so this addition changes only the local copy, and
                // the delta never builds up on the stored preset.
                p.mTargetOffset.y += mOffsetYDelta;
                mTargetOffsetTarget = p.mTargetOffset;
                // The preset angles are in degrees and are converted to radians for the conversion
                // call.
                Vector3Extensions.SphericalToCartesian(out mCameraOffsetTarget, rad,
                        p.mCameraAzimuth*Mathf.Deg2Rad, (p.mCameraElevation + mElevationDelta) * Mathf.Deg2Rad);
            }
            else
            {
                Vector3Extensions.SphericalToCartesian(out mCameraOffsetTarget, rad,
                        p.mCameraAzimuth * Mathf.Deg2Rad, (p.mCameraElevation + mElevationDelta) * Mathf.Deg2Rad);
            }

            mFovTarget = p.mFov;
        }

        void AutoRotateToOrigin(float deltaTime)
        {
            if(mOffViewTimer > 0)
            {
                // Counts down in game time, while the lerps below use the deltaTime passed in.
                mOffViewTimer -= EvTime.deltaGameTime;

                // While the player looks around, the look-at offset and the roll fade toward zero,
                // so the camera aims at the aircraft's origin and stays level.
                mLookAtFactor = Mathf.Lerp(mLookAtFactor, 0f, deltaTime * 10f);
                mRollFactor = Mathf.Lerp(mRollFactor, 0f, deltaTime * 5f);

                // Returning here holds the player's offsets until the timer runs out.
                return;
            }

            mOffViewTimer = 0f;
            // Moves a fixed fraction of the gap each frame; at deltaTime 0.02 the offset loses 4%
            // per frame.
            mOffsetAzimuth = Mathf.Lerp(mOffsetAzimuth, 0.0f, deltaTime * 2f);
            mOffsetElevation = Mathf.Lerp(mOffsetElevation, 0.0f, deltaTime * 2f);
            mFollowRadiusFactor = Mathf.Lerp(mFollowRadiusFactor, 1.0f, deltaTime * 0.5f);
            mLookAtFactor = Mathf.Lerp(mLookAtFactor, 1.0f, deltaTime * 0.1f);
            mRollFactor = Mathf.Lerp(mRollFactor, 1.0f, deltaTime * 2f);

            // The angles are summed, so opposite signs cancel: azimuth 30 and elevation -20 give
            // |10| ≤ 40, which adds a faster recovery of the look-at offset.
            if (Mathf.Abs(mOffsetAzimuth+mOffsetElevation) <= 40f)
            {
                mLookAtFactor = Mathf.Lerp(mLookAtFactor, 1.0f, deltaTime * 0.3f);
            }
        }

        void RotateAroundPlane()
        {
            // Unwraps the eased angle toward the shortest path: current 170 and target -170 give
            // 340 > 180, so current becomes -190 and eases 20 degrees instead of 340.
            if (mOffsetAzimuthCur - mOffsetAzimuth > 180)
            {
                mOffsetAzimuthCur -= 360;
            }

            if (mOffsetAzimuthCur - mOffsetAzimuth < -180)
            {
                mOffsetAzimuthCur += 360;
            }

            if (mOffsetElevationCur - mOffsetElevation > 180)
            {
                mOffsetElevationCur -= 360;
            }

            if (mOffsetElevationCur - mOffsetElevation < -180)
            {
                mOffsetElevationCur += 360;
            }

            mOffsetAzimuthCur = Mathf.Lerp(mOffsetAzimuthCur, mOffsetAzimuth, EvTime.deltaUiTime * 4f);
            mOffsetElevationCur = Mathf.Lerp(mOffsetElevationCur, mOffsetElevation, EvTime.deltaUiTime * 4f);

            // MattFollow, Follow3, Roger1 and Fixed set the position and rotation afresh each
            // frame, so this adds the orbit offset once rather than compounding it.
            transform.RotateAround(mTarget.position, Vector3.up, mOffsetAzimuthCur);
            // Tilts about the camera's right axis after the azimuth turn, so the elevation follows
            // the new viewing direction.
            transform.RotateAround(mTarget.position, transform.right, mOffsetElevationCur);
        }
        public void MoveHorz(float x)
        {
            if(x!=0)
            {
                mOffViewTimer = mOffViewTime;
            }
            mOffsetAzimuth += x;
            // Example: 170 + 20 = 190, which wraps to -170.
            if (mOffsetAzimuth >= 180f)
            {
                mOffsetAzimuth -= 360f;
            }
            if (mOffsetAzimuth <= -180f)
            {
                mOffsetAzimuth += 360f;
            }
        }

        public void MoveVert(float y)
        {
            if (y != 0)
            {
                mOffViewTimer = mOffViewTime;
            }
            mOffsetElevation -= y;
            mOffsetElevation = Mathf.Clamp(mOffsetElevation, -45.0f, 45.0f);
        }

        public void Zoom(float factor)
        {
            if(factor != 0)
            {
                mOffViewTimer = mOffViewTime;
            }
            // Clamping keeps the radius between 70% and 150% of the follow radius.
            mFollowRadiusFactor += factor;
            mFollowRadiusFactor = Mathf.Clamp(mFollowRadiusFactor, 0.7f, 1.5f);
        }

        void MattFollow(float deltaTime)
        {
            Vector3 eulers, cameraRot;
            // Adds the flight model's camera yaw, scaled by its maximum, to the base azimuth; the
            // target must have an MFGFlightModel.
            var followAzimuth = mFollowAzimuth + mTarget.GetComponent<MFGFlightModel>().mCamYaw * mTarget.GetComponent<MFGFlightModel>().mAsdMaxCamYaw;
            Vector3Extensions.SphericalToCartesian(out mOffsetTarget, mFollowRadius*mFollowRadiusFactor, followAzimuth * Mathf.Deg2Rad, mFollowElevation * Mathf.Deg2Rad);
            // Rotating by the aircraft's orientation keeps the offset fixed relative to its
            // heading and attitude.
            mOffsetTarget = mTarget.rotation*mOffsetTarget;
            eulers = mTarget.rotation.eulerAngles;

            // Unwraps mRoll by 360 so the SmoothDamp below goes the short way across the 0/360
            // seam.
            if (eulers.z - mRoll > 180)
            {
                mRoll += 360; 
            }
            if (eulers.z - mRoll < -180)
            {
                mRoll -= 360;
            }

            mRoll = Mathf.SmoothDamp(mRoll, eulers.z, ref mSmoothVel, mSmoothRollTime, Mathf.Infinity, deltaTime);
            mOffsetCurrent = Vector3.SmoothDamp(mOffsetCurrent, mOffsetTarget, ref mSmoothVelocity, mSmoothTime, Mathf.Infinity, deltaTime);
            transform.position = mTarget.position + mOffsetCurrent;

            // mLookAtFactor drops toward 0 while the player pans, which pulls the aim point toward
            // the aircraft's origin.
            var lookAt = mTarget.rotation*mLookAtOffset*mLookAtFactor;

            Vector3 euler = mTarget.localRotation.eulerAngles;
            Quaternion looking = new Quaternion();
            Quaternion look_at = new Quaternion();
            looking = mTarget.localRotation;

            Vector3 relative = (mTarget.position + lookAt )- transform.position;
            relative.Normalize();
            // Builds the look direction with world up, then swaps its roll for the smoothed mRoll.
            looking.SetLookRotation(relative, Vector3.up);
            look_at = Quaternion.Euler(looking.eulerAngles.x, looking.eulerAngles.y, mRoll);
            transform.rotation =look_at;
        }

        void Follow2(float deltaTime)
        {
        }

        void Follow3(float deltaTime)
        {
            // Smoothing runs first so this frame's placement uses the updated offset and field of
            // view.
            UpdateCameraSmoothing(deltaTime);

            // The offset is in the subject's local space, so the camera moves with the subject's
            // rotation and scale.
            Vector3 camPos = mCameraSubject.TransformPoint(mCameraOffsetCur);

            Vector3 p2;

            if (mTargetAbs)
            {
                p2 = mTargetPosAbs;
            }
            else
            {
               // The target offset is used without smoothing, so changing the preset moves the aim
               // point at once.
               p2 = mTargetSubject.TransformPoint(mTargetOffsetTarget);
            }

            Vector3 relative = p2 - camPos;
            relative.Normalize();
            Quaternion newRot = Quaternion.identity;
            // Using the aircraft's up vector makes the camera roll with the aircraft.
            newRot.SetLookRotation(relative, mTarget.up);

            // Example: deltaTime 0.02 with mTestTime 0.5 moves the rotation 1% of the way per
            // frame.
            mCamRotCur = Quaternion.Slerp(mCamRotCur, newRot, deltaTime*mTestTime);

            transform.position = camPos;
            transform.rotation = mCamRotCur;
            mCamera.fieldOfView = mFovCur;
        }

        /// <summary>
        /// Makes a hard cut: every smoothed value jumps to its target, and the velocities are
        /// zeroed so SmoothDamp carries no leftover motion; mCamRotCur is not reset.
        /// </summary>
        public void SkipSmoothing()
        {
            mTargetOffsetCur = mTargetOffsetTarget;
            mTargetOffsetVel = Vector3.zero;

            mCameraOffsetCur = mCameraOffsetTarget;
            mCameraOffsetVel = Vector3.zero;

            mRadiusCur = mRadiusTarget;
            mRadiusVel = 0f;

            mFovCur = mFovTarget;
            mFovVel = 0f;
        }

        void UpdateCameraSmoothing(float dt)
        {
            mCameraOffsetCur = Vector3.SmoothDamp(mCameraOffsetCur, mCameraOffsetTarget, ref mCameraOffsetVel, mSmoothTime2, Mathf.Infinity, dt);
            mRadiusCur = Mathf.SmoothDamp(mRadiusCur, mRadiusTarget, ref mRadiusVel, mSmoothTime2, Mathf.Infinity, dt);
            mFovCur = Mathf.SmoothDamp(mFovCur, mFovTarget, ref mFovVel, mSmoothTime2, Mathf.Infinity, dt);
        }

        /// <summary>
        /// Roll rate in degrees per second, taken as previous minus current: roll 10 then 12 with
        /// dt 0.02 gives -100, and times mRollFxFactor 0.5 gives -50; dt must be nonzero.
        /// </summary>
        void UpdateRollPitchEffect(float dt)
        {
            if (mAircraft != null)
            {
                mEulersCur.x = 0;
                mEulersCur.y = 0;
                mEulersCur.z = mAircraft.GetRollInDegrees();

                mEulersDelta = mEulersPrev - mEulersCur;

                mEulersPrev = mEulersCur;

                mEulersRate = mEulersDelta/dt;

                mRandXCur = mEulersRate.z * mRollFxFactor;

                mRandYCur = 0;
            }
        }

        void UpdateRandomXZ(float dt)
        {
            // Drifts toward random targets in ±5 that are re-rolled every 4 seconds, with a
            // 4-second smooth time.
            mRandXCur = Mathf.SmoothDamp(mRandXCur, mRandXTarget, ref mRandXVelocity, 4.0f, Mathf.Infinity, dt);
            mRandYCur = Mathf.SmoothDamp(mRandYCur, mRandYTarget, ref mRandYVelocity, 4.0f, Mathf.Infinity, dt);

            mRandTimer -= dt;

            if (mRandTimer <= 0)
            {
                mRandTimer = 4.0f;

                mRandXTarget = UnityEngine.Random.Range(-5f, 5f);
                mRandYTarget = UnityEngine.Random.Range(-5f, 5f);
            }
        }

        void Roger1(float deltaTime)
        {
            if (mTarget == null)
            {
                return;
            }

            mTimeElapsed += EvTime.deltaGameTime;

            var followAzimuth = mFollowAzimuth + mTarget.GetComponent<MFGFlightModel>().mCamYaw * mTarget.GetComponent<MFGFlightModel>().mAsdMaxCamYaw;
            Vector3Extensions.SphericalToCartesian(out mOffsetTarget, mFollowRadius * mFollowRadiusFactor, followAzimuth * Mathf.Deg2Rad, mFollowElevation * Mathf.Deg2Rad);
            // The follow offset is also scaled by mLookAtFactor, so panning pulls the camera in
            // toward the aircraft.
            mOffsetTarget = mTarget.rotation * mOffsetTarget * mLookAtFactor;
            Vector3 euler = mTarget.rotation.eulerAngles;
            // The roll is taken without smoothing and scaled by mRollFactor, so panning levels the
            // camera.
            mRoll = euler.z;
            mRoll *= mRollFactor;
            transform.position = mTarget.position + mOffsetTarget;

            // Needs a PerlinShake component on this object; its offset jitters the aim point.
            var lookAt = mTarget.rotation * mLookAtOffset + GetComponent<PerlinShake>().offset;

            Vector3 e1 = mTarget.localRotation.eulerAngles;
            Quaternion looking1 = new Quaternion();
            Quaternion look_at1 = new Quaternion();
            looking1 = mTarget.localRotation;

            Vector3 relative1 = (mTarget.position + lookAt) - transform.position;
            relative1.Normalize();
            looking1.SetLookRotation(relative1, Vector3.up);
            look_at1 = Quaternion.Euler(looking1.eulerAngles.x, looking1.eulerAngles.y, mRoll);
            transform.rotation = look_at1;
        }

        void Fixed()
        {
            // Puts the camera exactly on the target and matches its rotation.
            transform.position = mTarget.position;
            transform.rotation = mTarget.rotation;
        }

        /// <summary>
        /// Resets the raw pan, tilt and zoom; the eased copies then glide back through
        /// RotateAroundPlane. mOffViewTime is also set back to 2.
        /// </summary>
        public void ResetView()
        {
            mOffsetAzimuth = 0f;
            mOffsetElevation = 0f;
            mOffViewTimer = 0f;
            mOffViewTime = 2.0f;
            mLookAtFactor = 1.0f;
            mFollowRadiusFactor = 1.0f;
            mRollFactor = 1.0f;
        }
    }
