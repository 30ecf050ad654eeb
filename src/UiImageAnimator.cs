/*
 * Flip-book animation that cycles an Image through mSprites at mFramesPerSecond using UI time. It
 * restarts from a random or the first frame each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiImageAnimator : MonoBehaviour
{
    [Range(1.0f, 100.0f)]
    public float mFramesPerSecond = 10.0f;
    public Sprite[] mSprites;
    public bool mRandomizeStartFrame = true;

    private Image mImage;
    private int mCurFrame;
    private float mTimer;

    void Awake()
    {
        mImage = GetComponent<Image>();
    }

    void OnEnable()
    {
        mTimer = 1.0f / mFramesPerSecond;

        if (mRandomizeStartFrame)
        {
            mCurFrame = Random.Range(0, mSprites.Length);
        }
        else
        {
            mCurFrame = 0;
        }
    }

    void Update()
    {
        if (mImage == null)
        {
            return;
        }
        mTimer -= EvTime.deltaUiTime;
        if (mTimer < 0.0f)
        {
            // Adding the period keeps leftover time: at 10 fps, a 0.13 s step leaves 0.07 s. Only
            // one frame advances per Update, however large the step.
            mTimer += 1.0f / mFramesPerSecond;
            mCurFrame++;
            if (mCurFrame >= mSprites.Length)
            {
                mCurFrame = 0;
            }
            mImage.sprite = mSprites[mCurFrame];
        }
    }
}
