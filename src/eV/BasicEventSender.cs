/*
 * Exposes Unity lifecycle messages as UnityEvents that can be assigned in the inspector, and on
 * each enable can fire a further event after a wait.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace eV
{
    public class BasicEventSender : MonoBehaviour
    {
        public UnityEvent mOnAwake;
        public UnityEvent mOnEnable;
        public UnityEvent mOnStart;
        public UnityEvent mOnDisable;
        public UnityEvent mOnDestroy;
        public UnityEvent mOnLevelLoaded;

        [Header("After Delay")]
        public UnityEvent mAfterDelay;
        public float mDelayTime;

        void Awake()
        {
            if(mOnAwake != null)
            {
                mOnAwake.Invoke();
            }
        }

        void Start()
        {
            if(mOnStart != null)
            {
                mOnStart.Invoke();
            }
        }

        void OnEnable()
        {
            if(mOnEnable != null)
            {
                mOnEnable.Invoke();
            }

            // GetPersistentEventCount counts only listeners set in the inspector, so listeners
            // added in code with AddListener do not start the delay on their own.
            if(mAfterDelay != null && mAfterDelay.GetPersistentEventCount() > 0)
            {
                StartCoroutine(AfterDelay());
            }
        }

        void OnDisable()
        {
            if(mOnDisable != null)
            {
                mOnDisable.Invoke();
            }
        }

        void OnDestroy()
        {
            if(mOnDestroy != null)
            {
                mOnDestroy.Invoke();
            }
        }

        void OnLevelLoaded()
        {
            if(mOnLevelLoaded != null)
            {
                mOnLevelLoaded.Invoke();
            }
        }

        IEnumerator AfterDelay()
        {
            // WaitForSeconds uses scaled time, and deactivating the GameObject stops this
            // coroutine. With mDelayTime 2, an object deactivated and reactivated within that
            // window fires the event once, two seconds after reactivation.
            yield return new WaitForSeconds(mDelayTime);
            mAfterDelay.Invoke();
        }
    }
}
