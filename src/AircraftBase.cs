/*
 * Base aircraft component that supplies defaults for subclasses to override. Queries return -1,
 * false, zero or empty, and most actions do nothing. The members with real behaviour share
 * inputState: the throttle setters and getter, gear and flap queries, and EngineOn all read or
 * write it. SetThrottle also forwards to the input multiplexer.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[DisallowMultipleComponent]
public class AircraftBase : MonoBehaviour
{
    public enum CrashState
    {
        NONE, CRASH, BELLYLAND, SHOTDOWN
    };

	//---------------------------------
	//	Public Data
	//---------------------------------
	[HeaderAttribute("Aircraft Info")]
    public bool mRetractableGear = true;
    public float mCruiseVelocity = 90;
    public float mTimeScale = 1.0f;
    public Transform mGroundSpawnOffset;
    public bool mHasArrestorHook;
    public bool mHasFlapControl;
    /// <summary>
    /// AircraftAutoLevel reads these as radians.
    /// </summary>
    public float bRoll;
    public float bPitch;

    //---------------------------------
    //	Queries
    //---------------------------------
    public AircraftInputMultiplexer InputMultiplexer
    {
        // The setter only stores mIm; GetInputMultiplexer does not read it and looks the component
        // up on every call.
        set { mIm = value; }
    }

    public CrashState GetCrashState
    {
        get { return mCrashState; }
    }
    public bool HasRetractableGear
    {
        get { return mRetractableGear; }
    }

    public bool HasFlapControl
    {
        get { return mHasFlapControl; }
    }

    public bool HasArrestorHook
    {
        get { return mHasArrestorHook; }
    }

    /// <summary>
    /// Returns -1 for aircraft that do not override it.
    /// </summary>
    public virtual float Agl
    {
        get { return -1; }
    }

    public virtual float Airspeed
    {
        get { return -1; }
    }

    public virtual bool OnGround
    {
        get { return false; }
    }

    public virtual bool InCarrierAirspace
    {
        get { return false; }
    }

    public virtual bool WheelsOnGround
    {
        get { return false; }
    }

    public virtual bool HookDown
    {
        get { return false; }
    }
        
    public virtual void SetStateSnapshot(AircraftStateSnapshot s, bool onGround, bool mUseCruiseSpeed)
    {
    }
    public virtual AircraftInputMultiplexer GetInputMultiplexer()
    {
        return GetComponent<AircraftInputMultiplexer>();
    }

	public virtual AircraftWeaponSystem GetWeaponSystem()
	{
		// Caches the component on the first call; while none is found, the lookup repeats on every
		// call.
		if (weaponSystem == null)
		{
			weaponSystem = GetComponent<AircraftWeaponSystem>();
		}
		return weaponSystem;
	}


    public virtual float GetThrottle()
    {
        return inputState.throttle;
    }

    public virtual void SetThrottle(float percent)
    {
        // Clamps before storing, e.g. 1.4 becomes 1, and sends the same value to both inputState
        // and the multiplexer.
        float clampPercent = Mathf.Clamp01(percent);
        inputState.throttle = clampPercent;
        GetInputMultiplexer().SetThrottle(clampPercent);
    }
    
    public virtual void SetFlightDeckWind(float speed)
    {
        /* nop */
    }
    public virtual void SetArrestorHook(bool flag)
    {
    }
    public virtual void EngineOn(bool flag, bool seekValue = false)
    {
        // Sets ignition, then sets each prop spinner's minimum spin rate to 50 when on or 0 when
        // off; seekValue chooses SetTargetMinSpinRate over SetMinSpinRate.
        inputState.ignition = flag;

        AircraftPropSpinner[] spinners = GetComponents<AircraftPropSpinner>();
        foreach (AircraftPropSpinner p in spinners)
        {
            if (seekValue)
            {
                if (flag)
                    p.SetTargetMinSpinRate(50);
                else
                    p.SetTargetMinSpinRate(0);
            }
            else
            {
                if (flag)
                    p.SetMinSpinRate(50);
                else
                    p.SetMinSpinRate(0);
            }
        }
    }
    public virtual void EnableInput(bool flag)
    {
    }

    public virtual float GetRollInDegrees()
    {
        return 0.0f;
    }

    public virtual float GetPitchInDegrees()
    {
        return 0.0f;
    }

    public virtual void EnablePhysics()
    {
        /* nop */
    }

    public virtual void DisablePhysics()
    {
        /* nop */
    }

    public virtual void LevelAircraft()
    {
        /* nop */
    }

    public virtual void SetTimeScale(float t)
    {
        mTimeScale = t;
    }

    public virtual bool GetGearDown()
    {
        // Fixed gear always reports down.
        if (mRetractableGear)
            return inputState.gear;
        else
            return true;
    }

    public virtual bool GetFlapState()
    {
        // Flaps count as deployed only above 0.5, so exactly 0.5 reads as up.
        return inputState.flaps > 0.5f;
    }

    public virtual Vector3 GetPosition()
    {
        /* nop */
        return Vector3.zero;
    }

    public virtual Vector3 GetVelocity()
    {
        /* nop */
        return Vector3.zero;
    }

    public virtual Vector3 GetCCIP()
    {
        return Vector3.zero;
    }

    public virtual float GetBrakeAGL()
    {
        return 13;
    }

    public virtual string GetXZLocText()
    {
        return string.Empty;
    }

    public virtual void SetEngineData(float v)
    {
    }
    public virtual void SetArmorData(float v)
    {
    }

    public virtual float GetTotalHitPoints()
    {
        return 0;
    }

    public virtual float GetCurHitPoints()
    {
        return 0;
    }
    public virtual float GetBaseHitPoints()
    {
        return 0;
    }

	public virtual void SelfDestruct()
	{
		/* nop */
	}

	//---------------------------------
	//	Internal Data
	//---------------------------------
	public			AircraftState		inputState;
	public			AircraftArticulator	articulator;
	public			AircraftWeaponSystem weaponSystem;

    protected       AircraftInputMultiplexer mIm;
	/// <summary>
	/// Starts as NONE, the enum's first value.
	/// </summary>
	protected		CrashState			mCrashState;
}
