/*
 * Drives the in-flight HUD for the player aircraft. Each frame, Update polls the game for
 * altitude, airspeed, gear, hook, flaps, throttle, time scale and scramble points and copies them
 * into widgets, while the UI callbacks send touch input back through the screen aircraft
 * controller. The flag mCanHudBeChanged is cleared while the class writes to the throttle slider
 * or toggles, so handlers that check it ignore those writes. Reset runs from OnEnable; it hides
 * every message and help panel and reapplies profile settings. Message subscriptions made in Start
 * are removed in OnDestroy, and debug buttons set flags that HandleDebug turns into menu changes
 * on the next Update.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using com.ootii.Messages;
using eV;
using Sys;

/// <summary>
/// Controls the behavior of the in-game menu
/// </summary>
public class MenuGameRunning : MenuBaseGame
{
    /// <summary>
    /// Shown or hidden only by OnToggleFps.
    /// </summary>
    public GameObject mFps;                                 // Displays the FPS when the gameflow is running

    [Header("Game Running")]
    public CanvasGroupFader mHudGameplay;
    public CanvasGroup mHudDebug;
    /// <summary>
    /// HideHud and ShowHud change only this group's alpha (0 or 1), not the active state;
    /// DeactivateInput and ActivateInput call them.
    /// </summary>
    public CanvasGroup mHudMenu2D;
    /// <summary>
    /// Inset by UpdateHudMargins from the profile's margin values; when unassigned, the margins are
    /// skipped.
    /// </summary>
    public RectTransform mHudSafeZone;

    [Header("Controls")]
    public HudFireButton mHudFireButton;
    public Button mFireButton;
    /// <summary>
    /// Shown and hidden each frame by UpdateHudBrakeButton, not directly by the profile.
    /// </summary>
    public Button mWheelBrakeButton;
    public Toggle mTglHook;
    public Toggle mTglGear;
    public Toggle mTglFlaps;
    public GameObject mToggleSpeed;
    public Slider mHudThrottleSlider;
    public Image m1xSpeed;
    public Image m2xSpeed;
    public Button mBtnCamera;
    public VirtualJoystick2 mJoystick;
    public GameObject mHudRudder;

    /// <summary>
    /// Fetched from the three toggles in Start; SetHud*Toggle calls Reset(flag) on them to mirror
    /// aircraft state.
    /// </summary>
    ToggleObjectToggler mTglHookTglr;
    ToggleObjectToggler mTglGearTglr;
    ToggleObjectToggler mTglFlapsTglr;

    [Header("Message Displays")]
    public GameObject mHudPlayAreaWarning;           // Warns the player when approaching the edge of the playable area
    public HudMissionMessage mHudMissionMessage;
    public HudFlashMessage mHudFlashMessage;
    public HudFlashMessage mHudFlashWarning;
    public HudStallWarning mHudStallWarning;
    public HudFlashMessage mHudFlashScore;
    public HudRewardMessage mHudRewardMessage;
    public HudHealthIndicator mHudHealthIndicator;

    [Header("One-Off Help Panels")]
    // One-Off help
    public CanvasGroupFader mHudHoldDeviceHelp;
    public CanvasGroupFader mHudThrottleHelp;
    public CanvasGroupFader mHudPitchHelp;
    public CanvasGroupFader mHudRollHelp;
    public CanvasGroupFader mHudWeaponSwitchHelp;
    public CanvasGroupFader mHudSupplyDropHelp;
    public CanvasGroupFader mHud2XSpeedHelp;
    public CanvasGroupFader mHud2XDisableHelp; 
    public CanvasGroupFader mHudLandingGearHelp;
    public CanvasGroupFader mHudSelectSupplyHelp;
    public CanvasGroupFader mHudFireWeaponHelp;
    public CanvasGroupFader mHudDropBombHelp; 
    public CanvasGroupFader mHudLowerGearHelp; 
    public CanvasGroupFader mHudReduceThrottleHelp; 
    public CanvasGroupFader mHudReduceThrottle50Help; 
    public CanvasGroupFader mHudBrakesHelp; 
    public CanvasGroupFader mHudHookHelp; 
    public CanvasGroupFader mHudCutThrottleHelp; 
    public CanvasGroupFader mHudLeadTargetHelp; 
    public CanvasGroupFader mHudSwitchCameraHelp; 
    public CanvasGroupFader mHudUpgradeWeaponHelp; 
    public CanvasGroupFader mHudFlapHelp; 
    public CanvasGroupFader mHudViewHelp; 
    public CanvasGroupFader mHudRudderHelp; 
    public CanvasGroupFader mHudWaterLandingGearHelp; 
    public CanvasGroupFader mHudSelectTorpedosHelp; 
    public CanvasGroupFader mHudLaunchTorpedoHelp; 
    public CanvasGroupFader mHudViewTorpedoHelp;

    [Header("Flight Instruments")]
    public HudAltitude mHudAltitude;
    public HudSpeed mHudAirspeed;
    public HudCompass mHudCompass;
    public HudRadialDirIndicator2 mHudRadialDirIndicator2;
    public HudGroundReticle mHudGroundReticle;
    public GameObject mHudGunReticle;
    public GameObjectSelector mHudReticleManager;
    public GameObject mHudShutter;
    public HudClock mHudClock;

    [Header("Scramble")]
    //Scramble Mode
    public GameObject mHudScrambleDisplays;
    public HudPoints mHudEarnedSilver;
    public HudPoints mHudProfileSilver;
    public HudClock mHudScrambleClock;
    public TextMeshProUGUI mHudChain;
    public Image mHudScrambleClockValue;

    private MenuPause menuPause;
    private string time;

    float mShowGunReticleTimer;
    float mShowBrakeBtnTimer;
    float mGunReticleTime = 3f;

    /// <summary>
    /// Countdown in UI time before the brake button hides after the wheels leave the ground. It is
    /// refilled to mBrakeBtnTime every frame the aircraft sits on lowered gear.
    /// </summary>
    float mHideBreakBtnTimer;
    float mBrakeBtnTime = 2f;

    /// <summary>
    /// Starts false, so the hook, flaps, gear and throttle handlers ignore input until the first
    /// SetHud* wrapper has run and set it true.
    /// </summary>
    bool mCanHudBeChanged = false;

    /// <summary>
    /// Values are passed as indices to mHudReticleManager.ActivateByIndex, so their order (NONE 0
    /// through DROP 7) must match the selector's list of reticles.
    /// </summary>
    enum RETICLE
    {
        NONE = 0,
        GUN,
        BOMB,
        ROCKET,
        TORPEDO,
        DEPTHCHARGE,
        CAMERA,
        DROP
    }

    /// <summary>
    /// Category last applied to the reticle and fire icon. Reset puts it back to EMPTY so the next
    /// frame reapplies the reticle for the active package.
    /// </summary>
    PurchasablesInfo.CATEGORIES mCurWeaponCategory = PurchasablesInfo.CATEGORIES.EMPTY;

    // Use this for initialization
    public override void Start ()
	{
        // Seeds the throttle slider straight from the input multiplexer and registers message
        // handlers that OnDestroy removes.
        base.Start();

		ShowPlayAreaWarning(false);

		mHudThrottleSlider.value = (game.GetAircraftInputMultiplexer().GetThrottle());

        MsgPlayerPhotograph.Add(OnPlayerPhotograph);

        MsgPlayerDamaged.Add(OnPlayerDamaged);

        MsgProfileChanged.Add(OnProfileChanged);

        // These lookups must finish before Update, because UpdateHudElements resets the toggles
        // through them every frame.
        mTglHookTglr = mTglHook.GetComponent<ToggleObjectToggler>();
        mTglGearTglr = mTglGear.GetComponent<ToggleObjectToggler>();
        mTglFlapsTglr = mTglFlaps.GetComponent<ToggleObjectToggler>();

        // Makes sure the wheel brakes start released in the controller.
        OnBrakeReleased();
        mHudDebug.gameObject.SetActive(false);
	}

    void OnDestroy()
    {
        MsgPlayerPhotograph.Remove(OnPlayerPhotograph);
        MsgPlayerDamaged.Remove(OnPlayerDamaged);
        MsgProfileChanged.Remove(OnProfileChanged);
    }

    public override void Update()
    {
        base.Update();

        HandleDebug();
        UpdateHudElements();

        CheckResetBombCam();
    }

    void OnEnable()
    {
        // Every activation of this menu clears the HUD back to its mission-start state, then
        // navigation events are switched off until OnDisable turns them back on.
        Reset();
        EnableNavigationEvents(false);
    }

    void OnDisable()
    {
        EnableNavigationEvents(true);
    }

	public override void DeactivateInput()
	{
        // Clears firing and braking in the controller before input is cut, so neither stays set
        // while the HUD is hidden.
        OnFirePrimaryRelease();
        OnBrakeReleased();
        
		base.DeactivateInput();
        HideHud();
	}

	public override void ActivateInput()
	{
		base.ActivateInput();
        ShowHud();
	}

    void UpdateHudElements()
    {
        // The three Update* helpers at the end use PlayerAircraft without checking it, so they
        // rely on this early return.
        if (game.PlayerAircraft == null)
        {
            return;
        }

        AircraftBase playerAircraft = game.PlayerAircraft;
        // Values are cast to int, which truncates toward zero: 123.9 metres shows as 123.
        mHudAltitude.SetAltitude((int)playerAircraft.Agl);
        mHudAirspeed.SetSpeed((int)playerAircraft.Airspeed);

        // The wrappers clear mCanHudBeChanged around each write, so mirroring the aircraft state
        // does not send it back to the controller.
        SetHudGearToggle(playerAircraft.GetGearDown());
        SetHudHookToggle(playerAircraft.HookDown);
        SetHudFlapsToggle(playerAircraft.GetFlapState());

        SetHudThrottleSlider(game.GetAircraftInputMultiplexer().GetState().throttle);

        // The 2x marker shows only at a time scale of exactly 2; this per-frame check is also what
        // hides it after SetTimeScale(1).
        m2xSpeed.gameObject.SetActive(game.GetTimeScale() == 2f);

        // Scramble counters refresh only while their display is active, and each is written only
        // when its value changed.
        if (mHudScrambleDisplays.activeSelf)
        {
            if (mHudEarnedSilver.GetPoints() != game.GetScramblePoints())
            {
                mHudEarnedSilver.SetPoints(game.GetScramblePoints());
            }

            if (mHudProfileSilver.GetPoints() != game.Profile.GetSilver())
            {
                mHudProfileSilver.SetPoints(game.Profile.GetSilver());
            }

        }

        UpdateHudBrakeButton();
        UpdateHudHookButton();
        UpdateHudReticleFireButton();
    }

    void UpdateHudBrakeButton()
    {
        // Three cases. If the wheels are on the ground with gear down, the timer is pinned at 2
        // and the button appears with brakes released. If the aircraft is in carrier airspace with
        // a hook, the button hides at once. Otherwise the timer runs down, so 2 seconds of UI time
        // after lift-off the button hides and the brakes are released.
        if (game.PlayerAircraft.GetGearDown() && game.PlayerAircraft.WheelsOnGround)
        {
            mHideBreakBtnTimer = mBrakeBtnTime;

            if (mWheelBrakeButton.gameObject.activeSelf == false)
            {
                mWheelBrakeButton.gameObject.SetActive(true);
                game.GetAircraftControllerScreen().SetWheelBrakes(false);
            }
        }
        else if (game.PlayerAircraft.InCarrierAirspace && game.PlayerAircraft.mHasArrestorHook)
        {
            mHideBreakBtnTimer = 0;
            mWheelBrakeButton.gameObject.SetActive(false);
            game.GetAircraftControllerScreen().SetWheelBrakes(false);
        }
        else if (mHideBreakBtnTimer > 0 || mWheelBrakeButton.gameObject.activeSelf)
        {
            mHideBreakBtnTimer -= EvTime.deltaUiTime;

            if (mHideBreakBtnTimer <= 0)
            {
                mWheelBrakeButton.gameObject.SetActive(false);
                game.GetAircraftControllerScreen().SetWheelBrakes(false);
            }
        }


}

    /// <summary>
    /// w and h scale an inset of up to 10% of the screen. On a 1920-wide screen, maxW is 192, so w
    /// = 0.5 moves each side in by 96 pixels: the positive offsetMin and negative offsetMax shrink
    /// the rect inward.
    /// </summary>
    private void UpdateHudMargins(float w, float h)
    {
        if (mHudSafeZone == null)
            return;

        float maxW = Screen.width * 0.1f;
        float maxH = Screen.height * 0.1f;

        mHudSafeZone.offsetMin = new Vector2(w * maxW, h * maxH);
        mHudSafeZone.offsetMax = new Vector2(w * -maxW, h * -maxH);
    }

    void UpdateHudHookButton()
    {
        // The hook toggle appears only while airborne in carrier airspace on an aircraft that has
        // an arrestor hook.
        if (game.PlayerAircraft.InCarrierAirspace && game.PlayerAircraft.mHasArrestorHook && game.PlayerAircraft.WheelsOnGround == false)
        {
            mTglHook.gameObject.SetActive(true);
        }
        else
        {
            mTglHook.gameObject.SetActive(false);
        }
    }

    void UpdateHudReticleFireButton()
    {
        // No null check on the aircraft here, because UpdateHudElements has already returned when
        // it is missing.
        AircraftBase playerAircraft = game.PlayerAircraft;
        AircraftWeaponSystem playerWeaponSystem = playerAircraft.GetWeaponSystem();

        if (playerWeaponSystem == null)
        {
            return;
        }

        if (playerWeaponSystem.GetActiveWeaponPackage() == null)
        {
            return;
        }

        // The reticle and icon switch only when the active package's category changes, not every
        // frame. GUNS with no active weapon falls back to an empty icon, ammo -1 and cleared bars;
        // BOMBS and DEPTHCHARGES bring up the ground reticle.
        if (playerWeaponSystem.GetActiveWeaponPackage().mCategory != mCurWeaponCategory)
        {
            mCurWeaponCategory = playerWeaponSystem.GetActiveWeaponPackage().mCategory;

            switch (mCurWeaponCategory)
            {
                case PurchasablesInfo.CATEGORIES.GUNS:
                    AircraftWeaponBase aw1 = playerWeaponSystem.GetActiveWeapon();
                    mHudGroundReticle.gameObject.SetActive(false);

                    if (aw1 != null)
                    {
                        mHudReticleManager.ActivateByIndex((int)RETICLE.GUN);
                        mHudFireButton.ShowGunIcon();
                    }
                    else
                    {
                        mHudReticleManager.ActivateByIndex((int)RETICLE.NONE);
                        mHudFireButton.ShowEmptyIcon();
                        mHudFireButton.ShowFireIcon(false);
                        mHudFireButton.SetAmmoCount(-1);
                        mHudFireButton.SetCoolDownValue(0f);
                        mHudFireButton.SetReloadValue(0f);
                    }
                    break;
                case PurchasablesInfo.CATEGORIES.DROPS:
                    mHudReticleManager.ActivateByIndex((int)RETICLE.DROP);
                    mHudFireButton.ShowDropIcon();
                    mHudGroundReticle.gameObject.SetActive(false);
                    break;
                case PurchasablesInfo.CATEGORIES.CAMERA:
                    mHudReticleManager.ActivateByIndex((int)RETICLE.CAMERA);
                    mHudFireButton.ShowCameraIcon();
                    mHudGroundReticle.gameObject.SetActive(false);
                    break;
                case PurchasablesInfo.CATEGORIES.BOMBS:
                    mHudReticleManager.ActivateByIndex((int)RETICLE.BOMB);
                    mHudFireButton.ShowBombIcon();
                    ActivateHudGroundReticle();
                    break;
                case PurchasablesInfo.CATEGORIES.DEPTHCHARGES:
                    mHudReticleManager.ActivateByIndex((int)RETICLE.DEPTHCHARGE);
                    mHudFireButton.ShowDepthChargeIcon();
                    ActivateHudGroundReticle();
                    break;
                case PurchasablesInfo.CATEGORIES.ROCKETS:
                    mHudReticleManager.ActivateByIndex((int)RETICLE.ROCKET);
                    mHudFireButton.ShowRocketIcon();
                    mHudGroundReticle.gameObject.SetActive(false);
                    break;
                case PurchasablesInfo.CATEGORIES.TORPEDOS:
                    mHudReticleManager.ActivateByIndex((int)RETICLE.TORPEDO);
                    mHudFireButton.ShowTorpedoIcon();
                    break;
                default:
                    mHudReticleManager.ActivateByIndex((int)RETICLE.NONE);
                    mHudFireButton.ShowEmptyIcon();
                    mHudGroundReticle.gameObject.SetActive(false);
                    break;
            }
        }

        // While the ground reticle is visible, it gets fresh velocity, position and CCIP from the
        // aircraft every frame.
        if (mHudGroundReticle.gameObject.activeSelf)
        {
            mHudGroundReticle.PlatformVelocity = playerAircraft.GetVelocity();
            mHudGroundReticle.PlatformPosition = playerAircraft.GetPosition();
            mHudGroundReticle.ImpactPoint = playerAircraft.GetCCIP();
        }

        // Per-frame fire button gating. The reload bar is zeroed first so it clears once reloading
        // ends. Reloading, overheating or an ammo count of 0 make the button non-interactable and
        // hide the fire icon; otherwise it is re-enabled.
        AircraftWeaponBase aw = playerWeaponSystem.GetActiveWeapon();

        if (aw != null)
        {
            mHudFireButton.SetCoolDownValue(aw.GetTemperature());
            mHudFireButton.SetAmmoCount(playerWeaponSystem.GetActiveWeaponPackage().GetAmmoCount());
            mHudFireButton.SetReloadValue(0);
            if (aw.IsReloading())
            {
                mHudFireButton.SetReloadValue(aw.GetReloadNrm());
                mFireButton.interactable = false;
                mHudFireButton.ShowFireIcon(false);
            }
            else if (aw.IsOverHeated() || playerWeaponSystem.GetActiveWeaponPackage().GetAmmoCount() == 0)
            {
                mFireButton.interactable = false;
                mHudFireButton.ShowFireIcon(false);
            }
            else
            {
                mFireButton.interactable = true;
            }
        }
    }

    private void ActivateHudGroundReticle()
    {
        // Returns if already visible, so ResetPos runs only on the frame the reticle appears. Its
        // inputs are set before activation so it starts with current data.
        if (mHudGroundReticle.gameObject.activeSelf)
        {
            return;
        }

        mHudGroundReticle.PlatformVelocity = game.PlayerAircraft.GetVelocity();
        mHudGroundReticle.PlatformPosition = game.PlayerAircraft.GetPosition();
        mHudGroundReticle.ImpactPoint = game.PlayerAircraft.GetCCIP();

        mHudGroundReticle.gameObject.SetActive(true);

        mHudGroundReticle.ResetPos();
    }

    public void OnMenu()
	{
        // Replaces this menu with the main menu. OnPause below pushes the pause menu on top
        // without popping.
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuMain");
	}

	public void OnPause()
	{
		MenuManager.Instance.Push("MenuPause");
	}

    public void IncTimeMultiplier()
    {
        // The time scale is truncated to int, so only exactly 1 goes to 2; any other value returns
        // to 1. For example, 2 gives 1, and 0.5 truncates to 0 and also gives 1.
        int currentMul = (int)game.GetTimeScale();
        if(currentMul == 1)
        {
            SetTimeScale(2);
        }
        else
        {
            SetTimeScale(1);
        }
    }

    public void SetTimeScale(int t)
    {
        game.SetTimeScale(t);

        // Only the 2x marker is switched on here. Hiding it at scale 1 is left to the per-frame
        // check in UpdateHudElements.
        switch(t)
        {
            case 1:
                break;
            case 2:
                m2xSpeed.gameObject.SetActive(true);
                break;
        }
    }

	public void OnBrakePressed()
	{
        game.GetAircraftControllerScreen().SetWheelBrakes(true);
	}

	public void OnBrakeReleased()
	{
		// Checks game because Start and DeactivateInput also call this, not just the brake button.
		if(game != null)
			game.GetAircraftControllerScreen().SetWheelBrakes(false);
	}

	public void OnArrestorHookToggle(bool flag)
	{
        // Returns while the class is writing the toggle itself, so only user changes reach the
        // controller.
        if (mCanHudBeChanged == false)
        {
            return;
        }

        game.GetAircraftControllerScreen().SetHook(flag);
	}

	public void OnFlapsToggle(bool flag)
	{
        if (mCanHudBeChanged == false)
        {
            return;
        }

        game.GetAircraftControllerScreen().SetFlaps(flag);
	}

	public void OnGearPressed()
	{
        if (mCanHudBeChanged == false)
        {
            return;
        }

        // Sends the toggle's current isOn state to the controller rather than a parameter.
        game.GetAircraftControllerScreen().SetGear(mTglGear.isOn);
	}

	public void OnThrottleChanged(float val)
	{
        if (mCanHudBeChanged == false)
        {
            return;
        }

        game.GetAircraftControllerScreen().SetThrottle(val);
	}

	public void OnRudderLPress()
	{
        // Rudder buttons are press/release pairs; each side stays set in the controller until its
        // release handler runs.
        game.GetAircraftControllerScreen().SetRudderLeft(true);
	}

	public void OnRudderLRelease()
	{
        game.GetAircraftControllerScreen().SetRudderLeft(false);
	}

	public void OnRudderRPress()
	{
        game.GetAircraftControllerScreen().SetRudderRight(true);
	}

	public void OnRudderRRelease()
	{
        game.GetAircraftControllerScreen().SetRudderRight(false);
	}

	public void OnFirePrimaryPress()
	{
        // Only forwards the press when UpdateHudReticleFireButton has left the button
        // interactable, so reloading, overheating or empty weapons never start firing.
        if (mFireButton.interactable)
        {
            game.GetAircraftControllerScreen().SetFirePrimary(true);
            mHudFireButton.ShowFireIcon(true);
        }
	}

	public void OnFirePrimaryRelease()
	{
        // Guarded because DeactivateInput calls this too; the fire icon is cleared whether or not
        // the controller was reached.
        if(game != null && game.GetAircraftControllerScreen() != null)
        {
            game.GetAircraftControllerScreen().SetFirePrimary(false);
        }   

        mHudFireButton.ShowFireIcon(false);
	}

	public void OnCameraPress()
	{
        // Switches to the context camera and broadcasts the press. OnCameraRelease mirrors both
        // steps, and ShowGameplayHud calls it whenever the HUD is hidden.
        game.ActivateContextCamera();

        MsgCameraPress.Send();
    }

    public void OnCameraRelease()
	{
        game.DeactivateContextCamera();

        MsgCameraRelease.Send();
    }

	public void OnWeaponSwitch()
	{
        AircraftWeaponSystem 
        ws = game.PlayerAircraft.GetWeaponSystem();

        // Without a weapon system, nothing happens. After cycling, the next
        // UpdateHudReticleFireButton sees the new category and swaps the reticle and icon.
        if (ws == null)
            return;

        ws.CycleWeapon();
	}

	public void ShowScrambleClock(bool flag)
	{
		// Also clears the chain text, so a shown or hidden clock starts without a stale
		// multiplier.
		mHudChain.text = string.Empty;
		mHudScrambleClock.gameObject.SetActive(flag);
	}

	public void SetHudChain(int chain)
	{
		// Chain 3 shows as "x3"; ClearHudChain blanks it.
		mHudChain.text = "x" + chain;
	}

	public void ClearHudChain()
	{
		mHudChain.text = string.Empty;
	}

	public void SetHudChainTimer(float t, float max)
	{
		// The optional radial image fills by t / max: t = 5 and max = 20 fill it to 0.25.
		mHudScrambleClock.SetClock(t);
		if (mHudScrambleClockValue) {
			mHudScrambleClockValue.fillAmount = t / max;
		}
	}

	public void SetHudMessage(string s)
	{
		// Each message method below hands its string to one widget's Trigger; Reset deactivates
		// these widgets.
		mHudMissionMessage.Trigger(s);
	}

	public void FlashMessage(string s)
	{
		mHudFlashMessage.Trigger(s);
	}

	public void FlashWarning(string s)
	{
		mHudFlashWarning.Trigger(s);
	}

	public void StallWarning(string s)
	{
		mHudStallWarning.Trigger(s);
	}

	public void FlashScore(string s)
	{
		mHudFlashScore.Trigger(s);
	}

    public void RewardMessage(string s)
    {
        mHudRewardMessage.Trigger(s);
    }

    public void ShowGameplayHud(bool flag, bool fade = true)
	{
        // fade picks FadeIn/FadeOut or an instant Show/Hide. Hiding in either mode also releases
        // the context camera.
        if (fade)
        {
            if (flag)
            {
                mHudGameplay.FadeIn();
            }
            else
            {
                mHudGameplay.FadeOut();
            }
        }
		else
        {
            if (flag)
            {
                mHudGameplay.Show();
            }
            else
            {
                mHudGameplay.Hide();
            }
        }

        if(!flag)
        {
            OnCameraRelease();
        }
	}

	public void ShowPlayAreaWarning(bool flag)
	{
		mHudPlayAreaWarning.gameObject.SetActive(flag);
	}

	/// <summary>
	/// Each Show*Help method sets one CanvasGroupFader active or inactive; Reset turns all of them
	/// off at mission start.
	/// </summary>
	public void ShowHoldDeviceHelp(bool flag)
	{
		mHudHoldDeviceHelp.SetActive(flag);
	}

    public void ShowThrottleHelp(bool flag)
	{
		mHudThrottleHelp.SetActive(flag);
	}

    public void ShowPitchHelp(bool flag)
	{
		mHudPitchHelp.SetActive(flag);
	}

    public void ShowRollHelp(bool flag)
	{
		mHudRollHelp.SetActive(flag);
	}

    public void ShowWeaponSwitchHelp(bool flag)
	{
		mHudWeaponSwitchHelp.SetActive(flag);
	}

    public void ShowSupplyDropHelp(bool flag)
	{
		mHudSupplyDropHelp.SetActive(flag);
	}

	public void Show2XTimeHelp(bool flag)
	{
		mHud2XSpeedHelp.SetActive(flag);
	}

	public void Show2XDisableHelp(bool flag)
	{
		mHud2XDisableHelp.SetActive(flag);
	}


    public void ShowLandingGearHelp(bool flag)
	{
		mHudLandingGearHelp.SetActive(flag);
	}

	public void DirectionPointerShow(bool flag)
	{
		mHudRadialDirIndicator2.gameObject.SetActive(flag);
	}

	/// <summary>
	/// The DirectionPointer overloads pass their arguments unchanged to the radial direction
	/// indicator.
	/// </summary>
	public void DirectionPointerSet(Transform target)
	{
		mHudRadialDirIndicator2.SetTarget(target);
	}

	public void DirectionPointerSet(Transform target, Color c)
	{
		mHudRadialDirIndicator2.SetTarget(target, c);
	}

	public void DirectionPointerSet(Transform target, Color c, Vector3 v)
	{
		mHudRadialDirIndicator2.SetTarget(target, c, v);
	}

	public void DirectionPointerAdd(Transform target)
	{
		mHudRadialDirIndicator2.AddTarget(target);
	}

	public void DirectionPointerAdd(Transform target, Color c)
	{
		mHudRadialDirIndicator2.AddTarget(target, c);
	}

	public void DirectionPointerAdd(Transform target, Color c, Vector3 v)
	{
		mHudRadialDirIndicator2.AddTarget(target, c, v);
    }

	public void DirectionPointerRemove(Transform target)
	{
		mHudRadialDirIndicator2.RemoveTarget(target);
	}

    public void DirectionPointerClear()
    {
        mHudRadialDirIndicator2.ClearTargets();
    }

	public void ShowSelectSupplyHelp(bool flag)
	{
		mHudSelectSupplyHelp.SetActive(flag);
	}

	public void ShowFireWeaponHelp(bool flag)
	{
		mHudFireWeaponHelp.SetActive(flag);
	}

	public void ShowDropBombHelp(bool flag)
	{
		mHudDropBombHelp.SetActive(flag);
	}

	public void ShowLowerGearHelp(bool flag)
	{
		mHudLowerGearHelp.SetActive(flag);
	}

	public void ShowReduceThrottleHelp(bool flag)
	{
		mHudReduceThrottleHelp.SetActive(flag);
	}

	public void ShowReduceThrottle50Help(bool flag)
	{
		mHudReduceThrottle50Help.SetActive(flag);
	}

	public void ShowViewHelp(bool flag)
	{
		mHudViewHelp.SetActive(flag);
	}

	public void ShowRudderHelp(bool flag)
	{
		mHudRudderHelp.SetActive(flag);
	}

	public void ShowWaterLandingGearHelp(bool flag)
	{
		mHudWaterLandingGearHelp.SetActive(flag);
	}

    public void ShowBrakesHelp(bool flag)
	{
		mHudBrakesHelp.SetActive(flag);
	}

	public void ShowHookHelp(bool flag)
	{
		mHudHookHelp.SetActive(flag);
	}

	public void ShowSwitchCameraHelp(bool flag)
	{
		mHudSwitchCameraHelp.SetActive(flag);
	}

	public void ShowCutThrottleHelp(bool flag)
	{
		mHudCutThrottleHelp.SetActive(flag);
	}

    public void ShowLeadTargetHelp(bool flag)
    {
		mHudLeadTargetHelp.SetActive(flag);
	}

	public void ShowMissionMessage(bool flag)
	{
		mHudMissionMessage.SetActive(flag);
	}

	public void ShowScrambleHud(bool flag)
	{
		// Show is called on the scramble clock whatever flag is, while only the displays' active
		// state follows flag.
		mHudScrambleDisplays.SetActive(flag);

        mHudScrambleClock.Show();
    }

    public void ShowUpgradeWeaponHelp(bool flag)
    {
        mHudUpgradeWeaponHelp.SetActive(flag);
    }

    public void ShowFlapHelp(bool flag)
    {
        mHudFlapHelp.SetActive(flag);
    }

    public void ShowSelectTorpedosHelp(bool flag)
    {
        mHudSelectTorpedosHelp.SetActive(flag);
    }

    public void ShowLaunchTorpedoHelp(bool flag)
    {
        mHudLaunchTorpedoHelp.SetActive(flag);
    }

    public void ShowViewTorpedoHelp(bool flag)
    {
        mHudViewTorpedoHelp.SetActive(flag);
    }

    public void TriggerShutter()
    {
        // The class only sets the shutter active; OnPlayerPhotograph calls this when a photograph
        // message arrives.
        mHudShutter.SetActive(true);
    }

	public void ActivateSpeedToggle(bool flag) {
		mToggleSpeed.SetActive(flag);
	}

	public void ShowGearButton(bool flag)
	{
		//If the aircraft has no retractable gear, don't display the gear toggle button
		mTglGear.gameObject.SetActive(flag);
	}

	public void ShowFlapsButton(bool flag)
	{
		//If the aircraft has no flap control, don't display the flaps toggle button
		mTglFlaps.gameObject.SetActive(flag);
	}

	public void ShowRudder(bool flag)
	{
        mHudRudder.gameObject.SetActive(flag);
	}

	private void SetHudThrottleSlider(float value)
	{
        // If the slider's change event reaches OnThrottleChanged during this write, the cleared
        // flag makes it return. Writing 0.7 therefore does not send 0.7 back to the controller as
        // user input.
        mCanHudBeChanged = false;
		mHudThrottleSlider.value = value;
        mCanHudBeChanged = true;
	}

	private void SetHudGearToggle(bool flag)
	{
        mCanHudBeChanged = false;
		mTglGearTglr.Reset(flag);
        mCanHudBeChanged = true;
    }

	private void SetHudHookToggle(bool flag)
	{
        mCanHudBeChanged = false;
		mTglHookTglr.Reset(flag);
        mCanHudBeChanged = true;
    }

	private void SetHudFlapsToggle(bool flag)
	{
        mCanHudBeChanged = false;
		mTglFlapsTglr.Reset(flag);
        mCanHudBeChanged = true;
    }

	public void Reset()
	{
        // With no profile loaded, nothing is reset, including the margins, help panels and health.
        if (game.Profile == null)
        {
            return;
        }

        UpdateHudMargins(game.Profile.mHudMarginWidth, game.Profile.mHudMarginHeight);

		// The slider is zeroed before the controller reset; near the end it is rewritten from the
		// multiplexer's throttle.
		SetHudThrottleSlider(0f);

		game.GetAircraftControllerScreen().Reset();

        mHideBreakBtnTimer = 0f;

		ShowMissionMessage(false);
		ShowScrambleHud(false);
		mHudFlashMessage.gameObject.SetActive(false);
		mHudFlashWarning.gameObject.SetActive(false);
		mHudFlashScore.gameObject.SetActive(false);
        mHudRewardMessage.gameObject.SetActive(false);
        mHudStallWarning.gameObject.SetActive(false);

		DirectionPointerShow(false);
		ShowPlayAreaWarning(false);
		ShowHoldDeviceHelp(false);
		ShowThrottleHelp(false);
		ShowPitchHelp(false);
		ShowRollHelp(false);
		ShowWeaponSwitchHelp(false);
		ShowSupplyDropHelp(false);
		ShowLandingGearHelp(false);
		ShowSelectSupplyHelp(false);
		ShowFireWeaponHelp(false);
		ShowDropBombHelp(false);
		ShowLowerGearHelp(false);
		Show2XTimeHelp(false);
        Show2XDisableHelp(false);
        ShowReduceThrottleHelp(false);
        ShowReduceThrottle50Help(false);
        ShowViewHelp(false);
        ShowRudderHelp(false);
        ShowWaterLandingGearHelp(false);
        ShowBrakesHelp(false);
        ShowHookHelp(false);
        ShowCutThrottleHelp(false);
        ShowLeadTargetHelp(false);
        ShowSwitchCameraHelp(false);
        ShowUpgradeWeaponHelp(false);
        ShowSelectTorpedosHelp(false);
        ShowLaunchTorpedoHelp(false);
        ShowViewTorpedoHelp(false);
        ShowFlapHelp(false);

        ShowVirtualJoystick(game.Profile.mIsUsingJoystick);
        ShowRudder(game.Profile.mShowRudder);

        // The speed toggle is hidden in scramble missions and shown in every other mission type.
        if (game.CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE)
        {
            ActivateSpeedToggle(false);
        }
        else
        {
            ActivateSpeedToggle(true);
        }

        mHudSupplyDropHelp.Hide();
        mHudSelectSupplyHelp.Hide();

		ShowGearButton(game.PlayerAircraft.HasRetractableGear);
		ShowFlapsButton(game.PlayerAircraft.HasFlapControl);

        SetHudMessage(string.Empty);

		mHudClock.Hide();
		mHudScrambleClock.SetClock(0);
		mHudScrambleClock.SetCountdown(true);

        // The player camera is looked up by name; if found, its transform becomes the radial
        // indicator's reference point.
        CameraHelper cameraHelper = CameraManager.instance.Find("CamPlayer");

        if (cameraHelper != null)
        {
            mHudRadialDirIndicator2.Player = cameraHelper.transform;
        }

        // Max health is base hit points plus the armor bonus when one is set. For example, 100
        // base and mFloat1 = 25 give 125.
        float armorBonus = 0f;
        if (game.MaxArmor != null) {
            armorBonus = game.MaxArmor.mFloat1;
        }
        mHudHealthIndicator.SetMaxHealth(game.PlayerAircraft.GetBaseHitPoints() + armorBonus);

		mHudThrottleSlider.value = game.GetAircraftInputMultiplexer().GetThrottle();
		// Time scale returns to normal; the 2x marker follows on the next Update.
		game.SetTimeScale(1f);

        mHudHealthIndicator.UpdateHealth(game.PlayerAircraft.GetCurHitPoints());

		mHudRadialDirIndicator2.ClearTargets();

        mHudFireButton.SetCoolDownValue(0f);
        mHudFireButton.SetReloadValue(0f);

        // Forces UpdateHudReticleFireButton to reapply the reticle and icon for the current
        // weapon.
        mCurWeaponCategory = PurchasablesInfo.CATEGORIES.EMPTY;

        game.ClearContextCamera();

        // The accelerometer is enabled only when the profile does not use the virtual joystick.
        game.EnableAccelerometer(!game.Profile.mIsUsingJoystick);
        mJoystick.Radius = game.Profile.GetStickRadius();
	}

    void HideHud()
    {
        mHudMenu2D.alpha = 0f;
    }

    void ShowHud()
    {
        mHudMenu2D.alpha = 1f;
    }

    public void OnToggleFps()
    {
        mFps.SetActive(!mFps.activeSelf);
    }

    public void ToggleGamePlayHud()
    {
        mHudGameplay.gameObject.SetActive(!mHudGameplay.gameObject.activeSelf);
    }

    /// <summary>
    /// Handlers registered in Start and removed in OnDestroy.
    /// </summary>
    private void OnPlayerPhotograph(IMessage msg)
    {
        TriggerShutter();
    }

    private void OnProfileChanged(IMessage msg)
    {
        // Reapplies only the profile-dependent part of Reset, leaving mission messages and weapon
        // state untouched.
        game.EnableAccelerometer(!game.Profile.mIsUsingJoystick);
        ShowVirtualJoystick(game.Profile.mIsUsingJoystick);
        ShowRudder(game.Profile.mShowRudder);
        UpdateHudMargins(game.Profile.mHudMarginWidth, game.Profile.mHudMarginHeight);

        mJoystick.Radius = game.Profile.GetStickRadius();
    }

    private void OnPlayerDamaged(IMessage msg)
    {
        // Health comes from the DamageTaker on the damaged player object carried by the message.
        MsgPlayerDamaged msgPlayerDamaged = msg.Data as MsgPlayerDamaged;

        DamageTaker damageTaker = msgPlayerDamaged.mPlayer.GetComponent<DamageTaker>();
        mHudHealthIndicator.UpdateHealth(damageTaker.GetCurHitPoints());
    }

    private void CheckResetBombCam()
    {
        // touchCount stays above zero for as long as a finger is down, so a held touch cancels the
        // bomb hit camera every frame. Mouse buttons count only on the frame they are pressed.
        if (Input.touchCount > 0 ||
            Input.GetMouseButtonDown(0) ||
            Input.GetMouseButtonDown(1) ||
            Input.GetMouseButtonDown(2))
        {
            game.CancelBombHitCamMode();
        }
    }

    private void ShowVirtualJoystick(bool flag)
    {
        // Each call also applies the profile's Y inversion and clears the joystick's current
        // input.
        mJoystick.gameObject.SetActive(flag);
        mJoystick.InvertY = game.Profile.mJoystickInvertY;
        mJoystick.Clear();
    }

    public override void Awake()
    {
        base.Awake();
    }

    public void OnDebugFailMission()
    {
        // Only sets a flag; HandleDebug acts on it during the next Update.
        mMissionFailed = true;
    }

    public void OnDebugCrash()
    {
        MsgPlayerCrashed.Send();
    }

    public void OnDebugActivate()
    {
        RefreshToggleStates();
        
        mMenuDebug.gameObject.SetActive(!mMenuDebug.gameObject.activeSelf);
    }

    private void RefreshToggleStates()
    {
        PlayerStat playerStat = game.PlayerStat;

        // Mirrors the first five star flags into the debug toggles, so both mMissionStars and
        // mToggleStars need at least five entries.
        for (int i = 0; i < 5; i++)
        {
            if (game.PlayerStat.mMissionStars[i])
            {
                mToggleStars[i].isOn = true;
            }
            else
            {
                mToggleStars[i].isOn = false;
            }
        }
    }

    public void OnDebugWinMission()
    {
        mMissionWon = true;
    }

    public void OnObjective1Changed(bool val)
    {
        // Objective handlers 1 to 5 map to star indices 0 to 4, awarding with a value of 0f or
        // revoking.
        if (val)
        {
            game.PlayerStat.AwardStar(0, 0f);
        }
        else
        {
            game.PlayerStat.RevokeStar(0);
        }
    }

    public void OnObjective2Changed(bool val)
    {
        if (val)
        {
            game.PlayerStat.AwardStar(1, 0f);
        }
        else
        {
            game.PlayerStat.RevokeStar(1);
        }
    }

    public void OnObjective3Changed(bool val)
    {
        if (val)
        {
            game.PlayerStat.AwardStar(2, 0f);
        }
        else
        {
            game.PlayerStat.RevokeStar(2);
        }
    }

    public void OnObjective4Changed(bool val)
    {
        if (val)
        {
            game.PlayerStat.AwardStar(3, 0f);
        }
        else
        {
            game.PlayerStat.RevokeStar(3);
        }
    }

    public void OnObjective5Changed(bool val)
    {
        if (val)
        {
            game.PlayerStat.AwardStar(4, 0f);
        }
        else
        {
            game.PlayerStat.RevokeStar(4);
        }
    }

    public void OnSetXP()
    {
        Debug.Log("On SetXP");
    }

    private void HandleDebug()
    {
        // Each flag is cleared before the menu swap, so it fires once. If both are set, both swaps
        // run in the same frame.
        if (mMissionFailed)
        {
            mMenuDebug.gameObject.SetActive(false);
            mMissionFailed = false;

            MenuManager.Instance.Pop();
            MenuManager.Instance.Push("MenuFail");
        }

        if (mMissionWon)
        {
            mMenuDebug.gameObject.SetActive(false);
            mMissionWon = false;

            MenuManager.Instance.Pop();
            MenuManager.Instance.Push("MenuMissionResults");
        }
    }

    /// <summary>
    /// The debug panel and star toggles, plus scene objects the toggle handlers look up lazily and
    /// cache.
    /// </summary>
    public Image mMenuDebug;
    public Toggle[] mToggleStars;
    bool mMissionFailed;
    bool mMissionWon;
    Terrain mTerrain;
    AircraftBase mAircraft;
    GameObject mFoliage;
    GameObject mCulture;
    CloudLayer mCloudLayer;
    WaterGrid mWaterGrid;
    LensFlare mLensFlare;
    FoliageGrid mFoliageGrid;
    ParticleSystem[] mClouds;
    
    public void OnToggleAircraft()
    {
        // Flips enabled on each MeshRenderer under the first AircraftBase found.
        // GetComponentsInChildren(false) skips renderers on inactive objects.
        if(mAircraft == null)
        {
            mAircraft = FindObjectOfType<AircraftBase>();
        }

        if (mAircraft != null)
        {
            MeshRenderer[] mrs = mAircraft.GetComponentsInChildren<MeshRenderer>(false);

            foreach (MeshRenderer mr in mrs)
            {
                mr.enabled = !mr.enabled;
            }
        }
    }

    public void OnToggleTerrain()
    {
        if (mTerrain == null)
        {
            // The reference is cached because FindObjectOfType skips inactive objects; without the
            // cache, a second call could not find the terrain to turn it back on. The same holds
            // for the other toggles below.
            mTerrain = FindObjectOfType<Terrain>();
        }

        if (mTerrain != null)
        {
            mTerrain.gameObject.SetActive(!mTerrain.gameObject.activeInHierarchy);
        }
    }

    public void OnToggleFeatures()
    {
        if (mCulture == null)
        {
            // GameObject.Find also finds only active objects, so the cached reference is what lets
            // this re-enable "Culture".
            mCulture = GameObject.Find("Culture");
        }

        if (mCulture != null)
        {
            mCulture.gameObject.SetActive(!mCulture.gameObject.activeInHierarchy);
        }
    }

    public void OnToggleFoliage()
    {
        if (mFoliageGrid == null)
        {
            mFoliageGrid = FindObjectOfType<FoliageGrid>();
        }

        if (mFoliageGrid != null)
        {
            mFoliageGrid.gameObject.SetActive(!mFoliageGrid.gameObject.activeInHierarchy);
        }
    }

    public void OnToggleClouds()
    {
        // Passes false on every call.
        game.SetCloudState(false);
    }

    public void OnToggleWater()
    {
        if (mWaterGrid == null)
        {
            mWaterGrid = FindObjectOfType<WaterGrid>();
        }

        if (mWaterGrid != null)
        {
            mWaterGrid.gameObject.SetActive(!mWaterGrid.gameObject.activeInHierarchy);
        }
    }

    public void OnToggleLensFlare()
    {
        if (mLensFlare == null)
        {
            mLensFlare = FindObjectOfType<LensFlare>();
        }

        if (mLensFlare != null)
        {
            mLensFlare.gameObject.SetActive(!mLensFlare.gameObject.activeInHierarchy);
        }
    }

    public void OnToggleFpv()
    {
        // Hides or shows the aircraft meshes, then switches the camera: any mode other than FIXED
        // becomes FIXED, and FIXED becomes MATT_FOLLOW.
        OnToggleAircraft();
        CamAircraft cam = FindObjectOfType<CamAircraft>();

        if (cam != null)
        {
            if (cam.mMode != CamAircraft.MODE.FIXED)
            {
                 cam.mMode = CamAircraft.MODE.FIXED;
            }
            else
            {
                cam.mMode = CamAircraft.MODE.MATT_FOLLOW;
            }

        }
    }
}
