/*
 * Spawns one TargetIndicator2 above this object at mYOffset during Awake and forwards mode changes
 * to it. On destruction it broadcasts MsgGoDestroyed for this object and then despawns the
 * indicator, so subscribers can drop references to it.
 */
using UnityEngine;
using eV.Base;

public class IndicatorAdder2 : MonoBehaviour
{
    public enum MODE
    {
        TRIGGER,
        ALWAYS_ON,
        ALWAYS_OFF
    };

    public TargetIndicator2 mIndicatorPrefab;
    public float mYOffset;

    TargetIndicator2 mIndicator;

    private void Awake()
    {
        AddIndicator();
    }

    private void OnDestroy()
    {
        MsgGoDestroyed.Send(gameObject);
        RemoveIndicator();
    }

    public void AddIndicator()
    {
        if (mIndicator != null)
        {
            return;
        }

        if (mIndicatorPrefab == null)
        {
            return;
        }

        mIndicator = TargetIndicator2.Spawn(mIndicatorPrefab, transform, mYOffset);
    }

    public void RemoveIndicator()
    {
        if (mIndicator == null)
        {
            return;
        }

        mIndicator.Despawn();
        mIndicator = null;
    }

    /// <summary>
    /// Mode changes are ignored while no indicator exists, for example when no prefab is assigned
    /// or after RemoveIndicator.
    /// </summary>
    public void SetIndicatorMode(TargetIndicator2.MODE mode)
    {
        if (mIndicator == null)
        {
            return;
        }

        mIndicator.SetMode(mode);
    }
}
