/*
 * Shared base for the game cameras. It holds the target transform, an optional tag used to find
 * that target when enabled, a clock choice, and the Camera component. CamBombs and CamGuns also
 * assign mCamera in their own Awake.
 */
using UnityEngine;

/// <summary>
/// Collection of common variables and functions to refactor on other cameras.
/// </summary>
public class CamBase : MonoBehaviour
    {
        [Header("Common")]
        [Tooltip("A specific target for this camera to look at.")]
        public Transform mTarget;

        [Tooltip("If supplied, the first GameObject with this tag will be used as the target.")]
        public string mTargetTag;

        [Tooltip("Which clock tick to use.")]
        public EvTime.TimeMode mTimeMode = EvTime.TimeMode.GAME_WORLD;

        protected Camera mCamera;

        private void Awake()
        {
            mCamera = GetComponent<Camera>();
        }

        /// <summary>
        /// OnEnable is called when the object is re-enabled. 
        /// </summary>
        protected virtual void OnEnable()
        {
            FindTargetFromTag();
        }

        public virtual void SetTarget(Transform target)
        {
            mTarget = target;
        }

        public void FindTargetFromTag()
        {
            // An empty tag, or no object found, leaves mTarget unchanged.
            if (string.IsNullOrEmpty(mTargetTag))
            {
                return;
            }

            GameObject go = GameObject.FindWithTag(mTargetTag);

            if (go == null)
            {
                return;
            }

            mTarget = go.transform;
        }
    }
