using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A horizontal scroll rect that comes to rest on whole pages. Pages run from 0 to mNumPages, and
/// page p rests at the normalized position p / mNumPages (0 when mNumPages is 0). A drag that ends
/// nearer another page settles there and raises OnPageChanged with it. The content children on the
/// page shown, mNumItemsPerPage of them from p * mNumItemsPerPage, raise OnItemVisible with their
/// 1-based child number.
/// </summary>
public class eVScrollRect : ScrollRect
{
    public int mNumItemsPerPage = 1;
    public int mNumPages = 0;
    public float mSnapSpeed = 10f;       // fraction of the remaining distance closed per second

    public event Action<int> OnPageChanged;
    public event Action<int> OnItemVisible;

    protected int mCurPage = 0;
    protected bool mDragging = false;
    protected bool mActive = true;       // drags are ignored and nothing moves while false
    protected float mUiScale = 1f;       // screen pixels per content unit

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (!mActive)
        {
            return;
        }
        mDragging = true;
    }

    /// <summary>
    /// The content follows the pointer: a drag across the whole scrollable width moves from the
    /// first page to the last.
    /// </summary>
    public override void OnDrag(PointerEventData eventData)
    {
        if (!mDragging)
        {
            return;
        }
        RectTransform view = viewport != null ? viewport : transform as RectTransform;
        if (content == null || view == null)
        {
            return;
        }
        float scrollWidth = content.rect.width - view.rect.width;
        if (scrollWidth <= 0f)
        {
            return;
        }
        horizontalNormalizedPosition = Mathf.Clamp01(horizontalNormalizedPosition - eventData.delta.x / (mUiScale * scrollWidth));
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (!mDragging)
        {
            return;
        }
        mDragging = false;

        int page = 0;
        if (mNumPages > 0)
        {
            page = Mathf.Clamp(Mathf.RoundToInt(horizontalNormalizedPosition * mNumPages), 0, mNumPages);
        }
        if (page != mCurPage)
        {
            SetPage(page);
            ReportPage();
        }
    }

    /// <summary>
    /// Eases the content toward the current page while it is not being dragged.
    /// </summary>
    public virtual void Update()
    {
        if (!mActive || mDragging)
        {
            return;
        }
        float target = PagePosition(mCurPage);
        float pos = horizontalNormalizedPosition;
        if (pos == target)
        {
            return;
        }
        pos = Mathf.Lerp(pos, target, Mathf.Clamp01(mSnapSpeed * EvTime.deltaUiTime));
        if (Mathf.Abs(pos - target) < 0.001f)
        {
            pos = target;
        }
        horizontalNormalizedPosition = pos;
    }

    protected float PagePosition(int page)
    {
        if (mNumPages <= 0)
        {
            return 0f;
        }
        return Mathf.Clamp01((float)page / mNumPages);
    }

    /// <summary>
    /// Makes the page current and reports the items on it.
    /// </summary>
    protected void SetPage(int page)
    {
        mCurPage = page;
        if (OnItemVisible == null)
        {
            return;
        }
        int first = page * mNumItemsPerPage;
        for (int i = first; i < first + mNumItemsPerPage && i < NumItems(); i++)
        {
            if (HasItem(i))
            {
                OnItemVisible(i + 1);
            }
        }
    }

    /// <summary>
    /// Raises OnPageChanged with the current page.
    /// </summary>
    protected void ReportPage()
    {
        if (OnPageChanged != null)
        {
            OnPageChanged(mCurPage);
        }
    }

    protected virtual int NumItems()
    {
        return content == null ? 0 : content.childCount;
    }

    protected virtual bool HasItem(int index)
    {
        return true;
    }
}
