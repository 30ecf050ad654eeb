/*
 * Spawns random lightning effects near objects inside a trigger volume. OnTriggerEnter and
 * OnTriggerExit keep mTargets in step with colliders that carry mTargetTag. Update counts down a
 * timer in game time, and when it expires it picks one tracked target at random. TriggerEffect
 * then instantiates a random prefab ahead of that target with a sideways scatter, and the timer is
 * reset to a random interval.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using System;
using eV;

public class LightningZone : MonoBehaviour
{
    // ==============================================================================
    // 
    // ==============================================================================
    [FoldoutGroup("Target")]
    public GameObject mTargetObject;

    /// <summary>
    /// Compared exactly with each entering or exiting collider's tag; only matching objects are
    /// tracked.
    /// </summary>
    [FoldoutGroup("Target")]
    public string mTargetTag;

    [FoldoutGroup("Lightning Effect")]
    [MinMaxRange(20, 200)]
    public FloatRange mEffectRange;

    [FoldoutGroup("Lightning Effect")]
    [MinMaxRange(0.1f, 5.0f)]
    public FloatRange mEffectInterval;

    /// <summary>
    /// Half-width of the sideways scatter: effects land up to mRadius to either side of the
    /// target's forward line.
    /// </summary>
    [FoldoutGroup("Lightning Effect")]
    public float mRadius;

    [FoldoutGroup("Lightning Effect")]
    [InlineEditor(InlineEditorModes.SmallPreview)]
    public GameObject[] mEffectPrefab;

    // ==============================================================================
    // 
    // ==============================================================================
    private List<GameObject> mTargets = new List<GameObject>();

    /// <summary>
    /// Starts at 0, so the first effect fires on the first Update that sees a target. While there
    /// are no targets the timer is not decremented and holds its value.
    /// </summary>
    private float mEffectTimer;

    // ==============================================================================
    // 
    // ==============================================================================
    private static InterActManager gIAM;

    // ==============================================================================
    // 
    // ==============================================================================
    void Awake()
    {
        // The field is static, so the lookup is shared by every zone, and later zones skip the
        // search once it is set.
        if(gIAM == null)
        {
            gIAM = FindObjectOfType<InterActManager>();
        }
    }

    // ==============================================================================
    // 
    // ==============================================================================
    void Start()
    {
    }

    // ==============================================================================
    // 
    // ==============================================================================
    void OnDestroy()
    {
    }
    
    // ==============================================================================
    // 
    // ==============================================================================
    void Update()
    {
        // Drop targets that were destroyed while inside the zone, then bail if no targets
        mTargets.RemoveAll(t => t == null);
        // Pruning comes first so the random index below never lands on a destroyed object.
        if(mTargets.Count <= 0) return;

        mEffectTimer -= EvTime.deltaGameTime;
        if(mEffectTimer <= 0.0f)
        {
            // Get random target
            Transform target = mTargets[UnityEngine.Random.Range(0, mTargets.Count)].transform;

            TriggerEffect(target);

            // The next wait is drawn from mEffectInterval, which the editor limits to 0.1 to 5
            // seconds.
            mEffectTimer = mEffectInterval.random;
        }
    }
    // ==============================================================================
    // 
    // ==============================================================================
    private void TriggerEffect(Transform target)
    {
        // Bail if no effects
        if(mEffectPrefab.Length == 0)
        {
            return;
        }

        // Instantiate an effect and position it in front of the target
        Vector3         effectPos;

        // The effect is created with no parent, so it stays in place if the target moves.
        GameObject      effect = Instantiate(mEffectPrefab[UnityEngine.Random.Range(0, mEffectPrefab.Length)]);

        effectPos = target.position;        
        // If mEffectRange yields 50 and the sideways roll gives -3, the effect appears 50 units
        // ahead of the target and 3 to its left.
        effectPos += target.forward * mEffectRange.random;
        effectPos += target.right * UnityEngine.Random.Range(-mRadius, mRadius);

        effect.transform.position = effectPos;
    }

    // ==============================================================================
    // 
    // ==============================================================================
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag != mTargetTag) return;

        // There is no duplicate check: each enter adds an entry and each exit removes one, so
        // repeated enters of the same object weight it more in the random pick.
        mTargets.Add(other.gameObject);

        Debug.Log("Lightning: Target detected: " + other.gameObject.name + "!\n");
    }

    // ==============================================================================
    // 
    // ==============================================================================
    private void OnTriggerExit(Collider other)
    {
        if(other.tag != mTargetTag) return;

        // List.Remove drops only the first matching entry and does nothing when the object is not
        // listed.
        mTargets.Remove(other.gameObject);

        Debug.Log("Lightning: Target left zone: " + other.gameObject.name + "!\n");
    }    
}
