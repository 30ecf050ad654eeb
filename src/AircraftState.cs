/*
 * Holds one aircraft's control inputs as a component. Other components read and write its fields
 * directly. Axis ranges are tagged for the inspector only and are not enforced here.
 */
using UnityEngine;

[System.Serializable]
public class AircraftState : MonoBehaviour {

    [Range(0,1)]public float throttle;
    [Range(-1,1)]public float rudder;
    [Range(-1,1)]public float aileron;
    [Range(-1,1)]public float elevator;

    [Range(0,1)]public float flaps;
    [Range(0,1)]public float airbrake;
    [Range(0,1)]public float wheelBrakes;

    public bool gear;
    public bool hook;
    public bool ignition;

    public bool primaryFireRequest;
    public bool cycleWeaponRequest;
    public bool altRequest;
    
    public bool mEnabled = true;

	/// <summary>
	/// Copies the same fields as CopyFrom. Airbrake and mEnabled are not copied.
	/// </summary>
	public AircraftState( AircraftState source ) {
		this.throttle = source.throttle;
		this.rudder = source.rudder;
        this.aileron = source.aileron;
        this.elevator = source.elevator;
        this.wheelBrakes = source.wheelBrakes;
        this.flaps = source.flaps;
        this.gear = source.gear;
        this.hook = source.hook;
        this.ignition = source.ignition;
        this.primaryFireRequest = source.primaryFireRequest;
        this.cycleWeaponRequest = source.cycleWeaponRequest;
        this.altRequest = source.altRequest;
	}

	public AircraftState() {

    }

    public void CopyFrom( AircraftState source ) {
        this.throttle = source.throttle;
		this.rudder = source.rudder;
        this.aileron = source.aileron;
        this.elevator = source.elevator;
        this.wheelBrakes = source.wheelBrakes;
        this.flaps = source.flaps;
        this.gear = source.gear;
        this.hook = source.hook;
        this.ignition = source.ignition;
        this.primaryFireRequest = source.primaryFireRequest;
        this.cycleWeaponRequest = source.cycleWeaponRequest;
        this.altRequest = source.altRequest;
    }

	/// <summary>
	/// Only axes, wheel brakes and one-shot requests are cleared. Flaps, airbrake, gear, hook and
	/// ignition keep their values.
	/// </summary>
	public void Reset( ) {
		throttle = 0;
		rudder = 0;
        aileron = 0;
        elevator = 0;
        wheelBrakes = 0;
        primaryFireRequest = false;
        cycleWeaponRequest = false;
        altRequest = false;
	}

    /// <summary>
    /// Clears the per-frame inputs at startup so that inspector values for them do not carry into
    /// the first frame.
    /// </summary>
    void Start () {
		Reset();
    }
}
