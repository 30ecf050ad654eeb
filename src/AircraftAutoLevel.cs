/*
 * Once an aircraft is set, each frame pushes aileron and elevator on the multiplexer against bRoll
 * and bPitch, which are read as radians.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class AircraftAutoLevel : MonoBehaviour
{
	[Range(0,1)]
	public float rollFactor;
	[Range(0,1)]
	public float pitchFactor;

	public AircraftInputMultiplexer input;

	[BoxGroup("Debug", true, false, 0), DisplayAsString, ShowInInspector]
	AircraftBase aircraft;

	public void SetAircraft(AircraftBase a)
	{
		aircraft = a;
	}

	void Awake()
	{

	}

	void Update()
	{
		if (aircraft == null)
			return;
		
		float rollThreshold = Mathf.Deg2Rad * 1;
		float rollFull = Mathf.Deg2Rad * 45;
		// Angles under 1 degree skip the call and leave the input as it was. Full deflection comes
		// at 45 degrees, e.g. a 22.5-degree roll with rollFactor 1 gives aileron -0.5.
		if (Mathf.Abs(aircraft.bRoll) > rollThreshold)
		{
			float aileron = -Mathf.Clamp(aircraft.bRoll / rollFull, -1, 1) * rollFactor;
			input.SetAileron(aileron);
		}

		float pitchThreshold = Mathf.Deg2Rad * 1;
		float pitchFull = Mathf.Deg2Rad * 45;
		if (Mathf.Abs(aircraft.bPitch) > pitchThreshold)
		{
			float elevator = Mathf.Clamp(aircraft.bPitch / pitchFull, -1, 1) * pitchFactor;
			input.SetElevator(elevator);
		}

	}
}
