/*
 * Keeps a fixed pool of rotating pointer images that point from the player toward up to
 * mNumPointers targets. Awake creates one hidden pointer per slot as a child of this object and
 * subscribes to destroyed-object messages. AddTarget and SetTarget fill slots, while RemoveTarget
 * and the message handlers free them. Update turns each occupied slot's pointer toward its target
 * and hides it when the target is near or roughly ahead. mPlayer must be set before Update runs
 * with any target, because UpdateTarget reads it.
 */
using UnityEngine;
using eV.Base;
using com.ootii.Messages;
using UnityEngine.UI;

public class HudRadialDirIndicator2 : MonoBehaviour
{
    public Transform mPlayer;

    public float mRadius;
    public Vector2 mCenterOffset;
    public float mDotThreshold;
    public int mNumPointers;

    public RectTransform mPointerPrefab;

    /// <summary>
    /// These are parallel arrays sized mNumPointers: index i in each one belongs to the same slot,
    /// and a null target marks the slot as free.
    /// </summary>
    private Transform[] mTargets;
    private RectTransform[] mPointers;
    private Vector3[] mOffsets;

    public Transform Player
    {
        set => mPlayer = value;
    }

    public void Awake()
    {
        // These subscriptions are removed in OnDestroy, so handlers are never called on a
        // destroyed indicator.
        MsgGoDestroyed.Add(HandleGoDestroyed);
        MsgTargetDestroyed.Add(HandleTargetDestroyed);

        mTargets = new Transform[mNumPointers];
        mPointers = new RectTransform[mNumPointers];
        mOffsets = new Vector3[mNumPointers];

        for (int i = 0; i < mNumPointers; i++)
        {
            mTargets[i] = null;
            mPointers[i] = Instantiate(mPointerPrefab);
            mPointers[i].transform.SetParent(transform, false);
            mPointers[i].gameObject.SetActive(false);

            mOffsets[i] = Vector3.zero;
        }
    }

    public void OnDestroy()
    {
        MsgGoDestroyed.Remove(HandleGoDestroyed);
        MsgTargetDestroyed.Remove(HandleTargetDestroyed);
    }

    /// <summary>
    /// Frees every slot and hides its pointer; the null check covers calls made before Awake has
    /// allocated the arrays.
    /// </summary>
    public void ClearTargets()
    {
        if (mTargets == null)
        {
            return;
        }

        for (int i = 0; i < mTargets.Length; i++)
        {
            mTargets[i] = null;
            mPointers[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each SetTarget overload replaces all tracked targets with just this one.
    /// </summary>
    public void SetTarget(Transform t)
    {
        ClearTargets();
        AddTarget(t);
    }

    public void SetTarget(Transform t, Color c)
    {
        ClearTargets();
        AddTarget(t, c);
    }

    public void SetTarget(Transform t, Color c, Vector3 o)
    {
        ClearTargets();
        AddTarget(t, c, o);
    }

    public void AddTarget(Transform t)
    {
        AddTarget(t, Color.white);
    }

    public void AddTarget(Transform t, Color c)
    {
        AddTarget(t, c, Vector3.zero);
    }

    /// <summary>
    /// A transform that is already tracked is ignored, so its colour and offset stay as they were.
    /// When every slot is full, the new target is dropped without notice. The pointer starts
    /// hidden, and Update decides on the next frame whether to show it.
    /// </summary>
    public void AddTarget(Transform t, Color c, Vector3 o)
    {
        int slot = FindTarget(t);

        if (slot != -1)
        {
            return;
        }

        slot = FindFreeSlot(t);

        if (slot == -1)
        {
            return;
        }

        mTargets[slot] = t;
        mOffsets[slot] = o;
        mPointers[slot].gameObject.SetActive(false);

        // Try to color the image
        Image imgChild = mPointers[slot].GetComponentInChildren<Image>();
        if (imgChild != null)
        {
            imgChild.color = c;
        }
    }

    public void RemoveTarget(Transform t)
    {
        int slot = FindTarget(t);
        if (slot == -1)
        {
            return;
        }
        mTargets[slot] = null;
        mPointers[slot].gameObject.SetActive(false);
    }

    private void Update()
    {
        for (int i = 0; i < mTargets.Length; i++)
        {
            if (mTargets[i] != null)
            {
                UpdateTarget(mTargets[i], mPointers[i], mOffsets[i]);
            }
        }
    }

    private void UpdateTarget(Transform t, RectTransform rt, Vector3 offset)
    {
        Vector3 localTargetPos;
        Vector3 toTarget = t.position + offset - mPlayer.position;

        // Targets within 120 units hide the pointer; the check compares squared lengths, so the
        // threshold is 14400.
        if (toTarget.sqrMagnitude < 120 * 120) // < 120m
        {
            rt.gameObject.SetActive(false);
            return;
        }

        toTarget.Normalize();

        // Both vectors have unit length, so the dot product is the cosine of the angle from the
        // player's forward axis. Example: with mDotThreshold 0.9, targets within about 25.8
        // degrees of forward count as ahead and get no pointer.
        float dot = Vector3.Dot(toTarget, mPlayer.forward);
        if (dot > mDotThreshold)
        {
            rt.gameObject.SetActive(false);
            return;
        }

        rt.gameObject.SetActive(true);
        // The target point is taken in the player's local space, and local z is ignored. Atan2(-x,
        // y) measures the angle from local +y, so a target straight ahead along +y gives 0 and one
        // at local +x gives -90.
        localTargetPos = mPlayer.InverseTransformPoint(t.position + offset);
        float ang = Mathf.Atan2(-localTargetPos.x, localTargetPos.y) * Mathf.Rad2Deg;

        rt.rotation = Quaternion.Euler(0, 0, ang);
    }

    private int FindTarget(Transform search)
    {
        for (int i = 0; i < mTargets.Length; i++)
        {
            if (search == mTargets[i])
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the first slot whose target is null, or -1 when every slot is taken.
    /// </summary>
    private int FindFreeSlot(Transform search)
    {
        for (int i = 0; i < mTargets.Length; i++)
        {
            if (mTargets[i] == null)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Both handlers cast the message data to their message type and free the slot tracking that
    /// object's transform; RemoveTarget does nothing if no slot matches.
    /// </summary>
    public void HandleGoDestroyed(IMessage msg)
    {
        MsgGoDestroyed msgGoDestroyed = (MsgGoDestroyed) msg.Data;
        RemoveTarget(msgGoDestroyed.mGameObject.transform);
    }

    public void HandleTargetDestroyed(IMessage msg)
    {
        MsgTargetDestroyed msgTargetDestroyed = (MsgTargetDestroyed) msg.Data;
        RemoveTarget(msgTargetDestroyed.mTarget.transform);
    }
}
