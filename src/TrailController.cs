/*
 * Makes every child trail renderer share one material. Each frame it scrolls that material's main
 * texture sideways and sets its alpha from mMasterAlpha, so all trails animate and fade together.
 */
using UnityEngine;

public class TrailController : MonoBehaviour
{
    [Range(0f, 1f)]
    public float mMasterAlpha;
    public float mUScrollSpeed;

    private TrailRenderer[] mTrails;
    private Material mNewMaterial;
    private Color mColor;
    private Vector2 mUVOffset;

    void Awake()
    {
        mTrails = GetComponentsInChildren<TrailRenderer>();
        mUVOffset = mTrails[0].material.GetTextureOffset("_MainTex");
        // The first trail's material becomes the shared one. Assigning it to each trail lets a
        // single color and offset update reach all of them.
        mNewMaterial = mTrails[0].material;
        mColor.r = mTrails[0].material.color.r;
        mColor.g = mTrails[0].material.color.g;
        mColor.b = mTrails[0].material.color.b;
        mColor.a = 1f;
        foreach(TrailRenderer t in mTrails)
        {
            t.material = mNewMaterial;
        }
    }

    public float Alpha { set { mMasterAlpha = value; } }

    void Update()
    {
        mUVOffset.x += mUScrollSpeed * EvTime.deltaGameTime;
        // The offset wraps back by one. For example, 0.95 + 0.1 = 1.05 becomes 0.05.
        if (mUVOffset.x > 1)
        {
            mUVOffset.x--;
        }
        mColor.a = mMasterAlpha;
        mNewMaterial.color = mColor;
        mNewMaterial.SetTextureOffset("_MainTex", mUVOffset);
    }
}
