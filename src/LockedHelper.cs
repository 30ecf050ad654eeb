/*
 * Shows a camouflage net on start. When FadeOutCamoNet is called, the net's material alpha fades
 * from 1 to 0 over mFadeTime seconds of game time, and then the net is deactivated. Awake caches
 * the material and the shader property id that Update writes to.
 */
using UnityEngine;

public class LockedHelper : MonoBehaviour
{
    // =======================================================================
    // Public
    // =======================================================================
    public GameObject mCamoNet;
    public float      mFadeTime = 1.0f;
    public Renderer   mCamoRenderer;

    // =======================================================================
    // Priv
    // =======================================================================
    float     mFadeTimer;
    Material  mCamoMaterial;
    Color     mColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    int       mColorId;

    // =======================================================================
    // 
    // =======================================================================
    void Awake()
    {                
        // Renderer.material returns an instance for this renderer, so fading does not affect other
        // objects that share the asset.
        mCamoMaterial = mCamoRenderer.material;
        // Caching the id avoids a string lookup on every SetColor call.
        mColorId = Shader.PropertyToID("_Color");

        ShowCamoNet(true);
    }

    // ===============================================================================
    // 
    // ===============================================================================
    void Update()
    {
        // Runs only while a fade is in progress. With mFadeTime 0 the timer stays 0 and no fade
        // happens.
        if(mFadeTimer > 0)
        {
            mFadeTimer -= EvTime.deltaGameTime;
            if(mFadeTimer < 0)
            {
                mFadeTimer = 0;
                mCamoNet.SetActive(false);
            }

            // Alpha is the remaining fraction: with mFadeTime 1 and 0.25 s elapsed it is 0.75. The
            // clamp above keeps the final value at exactly 0, and because the RGB is white the
            // material colour becomes white too.
            mColor.a = mFadeTimer / mFadeTime;
            mCamoMaterial.SetColor(mColorId, mColor);
        }        
    }

    // ===============================================================================
    // 
    // ===============================================================================
    public void ShowCamoNet(bool show)
    {
        mCamoNet.SetActive(show);
    }

    // ===============================================================================
    // 
    // ===============================================================================
    public void FadeOutCamoNet()
    {
        // Calling this again mid-fade restarts the fade from full opacity.
        mFadeTimer = mFadeTime;
    }
}
