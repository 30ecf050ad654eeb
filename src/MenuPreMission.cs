/*
 * Pre-mission card with a title and a typed-out description whose background grows to fit the
 * text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MenuPreMission : MenuBaseGame
{
    [Header("Pre Mission")]
    public TextMeshProUGUI mTmpTitle;
    public TextMeshProUGUI mTmpDescription;
    public Image mImgBackground;

    private bool mNeedUpdate;
    private Vector2 mSize;

    // ----------------------------------------------------------------
    public void SetTitle(string s)
    {
        mTmpTitle.SetText(s);
    }

    // ----------------------------------------------------------------
    public void SetDescription(string s)
    {
        mTmpDescription.SetText(s);
        // The background height is 56 plus the text's preferred height, so a description 120 tall
        // gives 176; the typing effect then restarts.
        mSize = mTmpDescription.GetPreferredValues();
        Vector2 size = mImgBackground.rectTransform.sizeDelta;
        size.y = 56f + mSize.y;
        mImgBackground.rectTransform.sizeDelta = size;
        mTmpDescription.GetComponent<TMPTeleType>().Restart();
    }
}
