using UnityEngine;

/// <summary>
/// Fades the CanvasGroup on this object in and out over mFadeTime seconds of UI time, so fades
/// run while the game is paused. Fading in activates the object first; fading out deactivates it
/// once the alpha reaches 0. Show and Hide do the same at once.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupFader : MonoBehaviour
{
    public float mFadeTime = 0.25f;

    private CanvasGroup mCanvasGroup;
    private float mTargetAlpha = 1f;
    private bool mFading = false;

    // Looked up on first use, as the object may be faded in before it has ever been active.
    private CanvasGroup Group
    {
        get
        {
            if (mCanvasGroup == null)
            {
                mCanvasGroup = GetComponent<CanvasGroup>();
            }
            return mCanvasGroup;
        }
    }

    /// <summary>
    /// Fades in for true and out for false.
    /// </summary>
    public void SetActive(bool flag)
    {
        if (flag)
        {
            FadeIn();
        }
        else
        {
            FadeOut();
        }
    }

    /// <summary>
    /// An inactive object is activated at alpha 0 and fades up from there.
    /// </summary>
    public void FadeIn()
    {
        if (!gameObject.activeSelf)
        {
            Group.alpha = 0f;
            gameObject.SetActive(true);
        }
        mTargetAlpha = 1f;
        mFading = true;
    }

    /// <summary>
    /// An object that is already inactive stays as it is.
    /// </summary>
    public void FadeOut()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        mTargetAlpha = 0f;
        mFading = true;
    }

    public void Show()
    {
        mFading = false;
        Group.alpha = 1f;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        mFading = false;
        Group.alpha = 0f;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (!mFading)
        {
            return;
        }

        // A fade time of 0 completes on the first frame.
        float step = mFadeTime > 0f ? EvTime.deltaUiTime / mFadeTime : 1f;
        Group.alpha = Mathf.MoveTowards(Group.alpha, mTargetAlpha, step);
        if (Group.alpha == mTargetAlpha)
        {
            mFading = false;
            if (mTargetAlpha == 0f)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
