using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The paged scroll rect driven by the menus: they set the page count, jump (SnapToPage) or glide
/// (GoToPage) to a page, switch input off while the menu is covered, and tell it the UI scale so
/// drags move with the finger. The items it reports are the content children cached by the last
/// CacheChildObjects. A page jumped to (SnapToPage) raises OnPageChanged once it lands, as a drag's
/// does; a glide (GoToPage) raises none.
/// </summary>
public class eVScrollRect2 : eVScrollRect
{
    private List<Transform> mChildren = new List<Transform>();
    private bool mSnapNow = false;
    private bool mSnapped = false;

    /// <summary>
    /// While inactive, drags are ignored and the content stays where it is.
    /// </summary>
    public void Activate(bool flag)
    {
        mActive = flag;
        if (!flag)
        {
            mDragging = false;
            StopMovement();
        }
    }

    public bool IsDragging()
    {
        return mDragging;
    }

    public void SetUiScale(float scale)
    {
        mUiScale = scale;
    }

    public float GetUiScale()
    {
        return mUiScale;
    }

    /// <summary>
    /// Takes the content's children as the paged items. Call it again after adding or removing
    /// items.
    /// </summary>
    public void CacheChildObjects()
    {
        mChildren.Clear();
        if (content == null)
        {
            return;
        }
        for (int i = 0; i < content.childCount; i++)
        {
            mChildren.Add(content.GetChild(i));
        }
    }

    /// <summary>
    /// Jumps to the page on the next active Update, with no easing, and reports it in that frame's
    /// LateUpdate: a menu that runs Update itself while it builds its items hears of it after.
    /// </summary>
    public void SnapToPage(int page)
    {
        SetPage(page);
        mSnapNow = true;
    }

    /// <summary>
    /// Eases to the page over the following Updates.
    /// </summary>
    public void GoToPage(int page)
    {
        SetPage(page);
        mSnapNow = false;
    }

    public override void Update()
    {
        if (mActive && mSnapNow && !mDragging)
        {
            mSnapNow = false;
            mSnapped = true;
            horizontalNormalizedPosition = PagePosition(mCurPage);
            return;
        }
        base.Update();
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
        if (mSnapped)
        {
            mSnapped = false;
            ReportPage();
        }
    }

    protected override int NumItems()
    {
        return mChildren.Count;
    }

    // Items destroyed since the last cache are skipped.
    protected override bool HasItem(int index)
    {
        return mChildren[index] != null;
    }
}
