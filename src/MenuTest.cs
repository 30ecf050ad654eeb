/*
 * Test screen that shows device and memory figures and live accelerometer stick values, with
 * sliders that tune pitch and roll sensitivity and dead zone in the profile. OnEnable fills the
 * labels and sliders from the profile and finds the accelerometer controller that Update reads
 * every frame. Other buttons swap worlds, push or pop menus, force a garbage collection and toggle
 * the HD mission scenery.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using eV;

public class MenuTest : MenuBaseGame
{
    [Header("Menu Test")]
    public TextMeshProUGUI mTmpDevice;
    public TextMeshProUGUI mTmpRamTotal;
    public TextMeshProUGUI mTmpGcRamTotal;

    public AxisVisualizer mAxisRaw;
    public AxisVisualizer mAxisTuned;

    public Slider mPitchSens;
    public Slider mRollSens;
    public Slider mPitchDeadZone;
    public Slider mRollDeadZone;

    public TextMeshProUGUI mTmpPitchSens;
    public TextMeshProUGUI mTmpRollSens;
    public TextMeshProUGUI mTmpPitchDeadZone;
    public TextMeshProUGUI mTmpRollDeadZone;

    /// <summary>
    /// Found in OnEnable; if no such controller exists it stays null, and Update then skips both
    /// visualizers.
    /// </summary>
    private AircraftControllerAccelerometer mACA = null;

    public void OnEnable()
    {
        Refresh();
        mACA = FindObjectOfType<AircraftControllerAccelerometer>();
    }

    public override void Update()
    {
        base.Update();
        if (mAxisRaw != null && mACA != null)
        {
            mAxisRaw.SetValue( mACA.GetRawStick() );
        }

        if (mAxisTuned != null && mACA != null)
        {
            mAxisTuned.SetValue(mACA.GetStick());
        }
    }

    public void OnWorld1()
    {
        WorldManager.Instance.DestroyAllWorlds();
        WorldManager.Instance.LoadWorlds("World1");
    }

    public void OnWorld2()
    {
        WorldManager.Instance.DestroyAllWorlds();
        WorldManager.Instance.LoadWorlds("World2");
    }

    public void OnOpenMain()
    {
        MenuManager.Instance.Push("MenuMain");
    }

    public void OnPopMenu()
    {
        MenuManager.Instance.Pop();
    }

    /// <summary>
    /// Runs OnEnable again so the memory labels show the figures after the collection.
    /// </summary>
    public void OnForceGc()
    {
        System.GC.Collect();        
        OnEnable();
    }

    /// <summary>
    /// Pitch maps to the profile's Y values and roll to X; each handler writes the profile and then
    /// reapplies the setting to the game.
    /// </summary>
    public void OnPitchSens( float f)
    {
        game.Profile.mAccelYSens = f;
        game.SetAccelerometerSensitivity();
        mTmpPitchSens.text = f.ToString();
    }

    public void OnRollSens(float f)
    {
        game.Profile.mAccelXSens = f;
        game.SetAccelerometerSensitivity();
        mTmpRollSens.text = f.ToString();
    }

    /// <summary>
    /// Dead-zone handlers also call Refresh so the raw visualizer shows the new dead zone.
    /// </summary>
    public void OnPitchDeadZone(float f)
    {
        game.Profile.mAccelYDead = f;
        game.SetAccelerometerDeadZone();
        mTmpPitchDeadZone.text = f.ToString();
        Refresh();
    }

    public void OnRollDeadZone(float f)
    {
        game.Profile.mAccelXDead = f;
        game.SetAccelerometerDeadZone();
        mTmpRollDeadZone.text = f.ToString();
        Refresh();
    }

    /// <summary>
    /// Works as a toggle: loads the HD world when it is not found under MissionWorld, otherwise
    /// destroys it.
    /// </summary>
    public void OnHdScenery()
    {
        GameObject obj = WorldManager.Instance.FindSubWorld("MissionWorld", game.CurMissionInfo.mWorldHD);
        if (obj == null)
        {
            game.LoadHDWorld();
        }
        else
        {
            game.DestroyHDWorld();
        }
    }

    private void Refresh()
    {
        mTmpDevice.text = SystemInfo.deviceModel;
        mTmpRamTotal.text = "RAM System: " + string.Format("{0:n0}", SystemInfo.systemMemorySize) + " MB";
        // GC.GetTotalMemory reports bytes, while systemMemorySize is in megabytes.
        mTmpGcRamTotal.text = "RAM GC Total: " + string.Format("{0:n0}", System.GC.GetTotalMemory(false));

        mPitchSens.value = game.Profile.mAccelYSens;
        mRollSens.value = game.Profile.mAccelXSens;
        mPitchDeadZone.value = game.Profile.mAccelYDead;
        mRollDeadZone.value = game.Profile.mAccelXDead;

        // update the accelerometer 
        if (mAxisRaw != null)
        {
            mAxisRaw.SetDeadZone(game.Profile.mAccelXDead, game.Profile.mAccelYDead);
        }
    }
}
