/*
 * Shows the current weapon's icon, its ammo count and a radial fill that eases toward a target
 * value every UI frame. A reload value above zero overrides the cooldown value and switches the
 * fill colour; setting it back to zero returns the fill to the cooldown target. Each Show...Icon
 * method activates one of the seven icons and deactivates the other six. ShowEmptyIcon hides all
 * seven and is the only method that marks the button empty.
 */
using eV.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HudFireButton : MonoBehaviour
{
    public GameObject mGunIcon;
    public GameObject mBombIcon;
    public GameObject mRocketIcon;
    public GameObject mTorpedoIcon;
    public GameObject mDropIcon;
    public GameObject mCameraIcon;
    public GameObject mDepthChargeIcon;

    public TextMeshProUGUI mTxtQuanity;
    public Image mImgCoolDown;
    public GameObject mGoWeaponsFiring;

    public float mSeekSpeed = 20f;
    public Color mReloadColor = new Color(0f, 0f, 1f);
    public Color mCoolDownColor = new Color(1f, 0f, 0f);

    /// <summary>
    /// mTargetValue is the cooldown fill target and mTargetOverride is the reload fill target. Any
    /// positive reload target takes priority in Update.
    /// </summary>
    private float mTargetValue = 0.0f;
    private float mTargetOverride = 0.0f;
    private int mAmmoCount = 0;
    private bool mIsEmpty = false;

    void Update()
    {
        if( mTargetOverride > 0.0f )
        {
            mImgCoolDown.color = mReloadColor;
            // Each frame the fill covers a fraction of the remaining gap. With mSeekSpeed 20 and a
            // 0.016 second frame it moves about 32% of the way. Mathf.Lerp clamps t to 1, so a
            // long frame snaps the fill straight to the target.
            mImgCoolDown.fillAmount = Mathf.Lerp(mImgCoolDown.fillAmount, mTargetOverride, EvTime.deltaUiTime * mSeekSpeed);
        }
        else
        {
            mImgCoolDown.color = mCoolDownColor;
            mImgCoolDown.fillAmount = Mathf.Lerp(mImgCoolDown.fillAmount, mTargetValue, EvTime.deltaUiTime * mSeekSpeed);
        }
    }

    public void SetReloadValue(float value)
    {
        mTargetOverride = value;
    }

    public void SetCoolDownValue(float value)
    {
        mTargetValue = value;
    }

    public void ShowGunIcon()
    {
        mGunIcon.SetActive(true);
        mBombIcon.SetActive(false);
        mRocketIcon.SetActive(false);
        mTorpedoIcon.SetActive(false);
        mDropIcon.SetActive(false);
        mCameraIcon.SetActive(false);
        mDepthChargeIcon.SetActive(false);
        mIsEmpty = false;
    }

    public void ShowEmptyIcon()
    {
        mGunIcon.SetActive(false);
        mBombIcon.SetActive(false);
        mRocketIcon.SetActive(false);
        mTorpedoIcon.SetActive(false);
        mDropIcon.SetActive(false);
        mCameraIcon.SetActive(false);
        mDepthChargeIcon.SetActive(false);
        mIsEmpty = true;
    }

    public void ShowRocketIcon()
    {
        mGunIcon.SetActive(false);
        mBombIcon.SetActive(false);
        mRocketIcon.SetActive(true);
        mTorpedoIcon.SetActive(false);
        mDropIcon.SetActive(false);
        mCameraIcon.SetActive(false);
        mDepthChargeIcon.SetActive(false);
        mIsEmpty = false;
    }

    public void ShowTorpedoIcon()
    {
        mGunIcon.SetActive(false);
        mBombIcon.SetActive(false);
        mRocketIcon.SetActive(false);
        mTorpedoIcon.SetActive(true);
        mDropIcon.SetActive(false);
        mCameraIcon.SetActive(false);
        mDepthChargeIcon.SetActive(false);
        mIsEmpty = false;
    }

    public void ShowDropIcon()
    {
        mGunIcon.SetActive(false);
        mBombIcon.SetActive(false);
        mRocketIcon.SetActive(false);
        mTorpedoIcon.SetActive(false);
        mDropIcon.SetActive(true);
        mCameraIcon.SetActive(false);
        mDepthChargeIcon.SetActive(false);
        mIsEmpty = false;
    }

    public void ShowCameraIcon()
    {
        mGunIcon.SetActive(false);
        mBombIcon.SetActive(false);
        mRocketIcon.SetActive(false);
        mTorpedoIcon.SetActive(false);
        mDropIcon.SetActive(false);
        mCameraIcon.SetActive(true);
        mDepthChargeIcon.SetActive(false);
        mIsEmpty = false;
    }

    public void ShowBombIcon()
    {
        mGunIcon.SetActive(false);
        mBombIcon.SetActive(true);
        mRocketIcon.SetActive(false);
        mTorpedoIcon.SetActive(false);
        mDropIcon.SetActive(false);
        mCameraIcon.SetActive(false);
        mDepthChargeIcon.SetActive(false);
        mIsEmpty = false;
    }

    public void ShowDepthChargeIcon()
    {
        mGunIcon.SetActive(false);
        mBombIcon.SetActive(false);
        mRocketIcon.SetActive(false);
        mTorpedoIcon.SetActive(false);
        mDropIcon.SetActive(false);
        mCameraIcon.SetActive(false);
        mDepthChargeIcon.SetActive(true);
        mIsEmpty = false;
    }

    public void ShowFireIcon(bool flag)
    {
        mGoWeaponsFiring.SetActive(flag);
    }

    /// <summary>
    /// A negative count hides the number; zero or more shows it again. The text is rebuilt only
    /// when the value changes, and mAmmoCount starts at 0, so a first call with 0 leaves the
    /// label's existing text in place.
    /// </summary>
    public void SetAmmoCount(int value)
    {
        if ( value < 0 )
        {
            mTxtQuanity.gameObject.SetActive(false);
            return;
        }

        if (mTxtQuanity.gameObject.activeSelf == false)
            mTxtQuanity.gameObject.SetActive(true);

        if (mAmmoCount != value)
        {
            mAmmoCount = value;
            mTxtQuanity.text = mAmmoCount.ToString();
        }
    }

    /// <summary>
    /// True only while ShowEmptyIcon was the most recent icon call, and false until it is called.
    /// </summary>
    public bool IsEmpty()
    {
        return mIsEmpty;
    }
}
