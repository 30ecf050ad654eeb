/*
 * Spins the object about its vertical axis every frame. Once mCrashing is set, it also flies
 * toward a fixed world point and, after a 2.5 second countdown, plays a sound and reports itself
 * destroyed.
 */
using eV.Audio;
using UnityEngine;

public class UFOCrasher : MonoBehaviour
{
    public bool mCrashing;
    public float mYawRate = 2f;
    public AudioClip mBoom;
    public int mHitPoints = 10;

    private float mCurYaw;
    private float mTimer = 2.5f;
    private bool mCrashed;
    private Vector3 mTarget = new Vector3(-9064.82f, -73.54f, -4282.2f);

    void Start()
    {
    }

    void Update()
    {
        mCurYaw += mYawRate * Time.deltaTime;

        if (mCrashing)
        {
            mTimer -= Time.deltaTime;
        }

        if (mCrashing)
        {
            transform.position = Vector3.MoveTowards(transform.position, mTarget, 3000 * Time.deltaTime);
            transform.localRotation = Quaternion.Euler(0, mCurYaw, 0);
            // mCrashed makes the sound and message happen just once, even though the timer keeps
            // falling below zero.
            if (mTimer <= 0 && ! mCrashed)
            {
                EvUiAudioManager.Instance.PlayClip(mBoom);
                mCrashed = true;
                MsgTargetDestroyed.Send(gameObject);
            }
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0, mCurYaw, 0);
        }
    }

    void OnTriggerEnter(Collider other)
    {
    }
}
