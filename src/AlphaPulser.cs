/*
 * Pulses the alpha of a legacy UI Text and/or a TextMeshPro label on the same object, keeping the
 * RGB captured at Start. Start runs Recalc once to cache the alpha span and the starting colours.
 * Update then rewrites alpha every frame from a sine of time.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaPulser : MonoBehaviour
{
    [Range(0.0f, 1.0f)]
    public float mMin;
    [Range(0.0f, 1.0f)]
    public float mMax;
    [Range(0.0f, 20.0f)]
    public float mRate;

    private Text mText;
    public  TMPro.TextMeshProUGUI mTmpText;
    private Color mTextColor;
    private Color mTmpColor;

    private float mRange;

	// =======================================================
	// 
	// =======================================================
	void Start ()
    {
        Recalc();
	}

    /** 
     * Something changed...
     */
    void Recalc()
    {
        // Only Recalc sets mRange, and only Start calls it, so later edits to the limits change
        // just the base mMin and not the span. If mMax is below mMin the span is negative and the
        // pulse dips from mMin down to mMax.
        mRange = mMax - mMin;

        mText = GetComponent<Text>();
        if(mText != null)
        {
            mTextColor = mText.color;
        }

        mTmpText = GetComponent<TMPro.TextMeshProUGUI>();
        if(mTmpText != null)
        {
            mTmpColor = mTmpText.color;
        }
    }

    // =======================================================
    // 
    // =======================================================
    void Update ()
    {
        // The absolute sine repeats every pi/mRate seconds. With mMin 0.2, mMax 1 and mRate 2,
        // alpha swings between 0.2 and 1 about every 1.57 s, and Time.fixedTime advances in
        // fixed-step increments.
        float   alpha = mMin + mRange * Mathf.Abs(Mathf.Sin(Time.fixedTime * mRate));

        mTmpColor.a = alpha;
        
        if(mText != null)
        {
            mTextColor.a = alpha;
            // The cached colour is written back every frame, so colour changes made elsewhere
            // after Start are replaced by the Start RGB.
            mText.color = mTextColor;
        }

        if(mTmpText)
        {
            mTmpColor.a = alpha;
            mTmpText.color = mTmpColor;
        }
	}
}
