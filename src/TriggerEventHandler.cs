/*
 * Each time the component is enabled, it works out which collider it watches and keeps it in
 * mMyTrigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEventHandler : MonoBehaviour
{
    public int mEnterCount = -1;
    public int mExitCount = -1;
    public Collider mTrigger;
    public string mTriggerName;
    public UnityEvent mOnTriggerEnter;
    public UnityEvent mOnTriggerExit;

    public bool mTriggerEnter;
    public bool mTriggerExit;

    private Collider mMyTrigger;

    private void OnEnable()
    {
        mMyTrigger = FindTrigger();
    }

    /// <summary>
    /// Prefers the collider assigned directly, then looks up the object by name and takes its
    /// Collider. Returns null when neither gives one.
    /// </summary>
    private Collider FindTrigger()
    {
        if (mTrigger != null)
        {
            return mTrigger;
        }
        if (mTriggerName != null)
        {
            GameObject go = GameObject.Find(mTriggerName);
            if (go == null)
            {
                return null;
            }
            return go.GetComponent<Collider>();
        }
        return null;
    }
}
