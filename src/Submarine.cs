using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

/// <summary>
/// The surface height is taken from Awake, and every depth is measured down from it.
/// </summary>
public class Submarine : MonoBehaviour 
{
	// The expected behavior is that the sub will
	// randomly pop up on and off at intervals.
	private enum STATE
	{
		SURFACED,
		SUBMERGED,
		DIVING,
		SURFACING,
		NONE
	}

	public bool mStartSubmerged ;

	// When surfaced - how long before it dives
	public FloatRange mSurfaceTime ;

	// When submerged - how long before it will randomly surface
	public FloatRange mSubmergeTime ;

	// The amount to move the submarine per second when surfacing/submerging
	public float mDiveRate ;

	// The depth to submerge
	public float mSubmergeDepth ;

	// Event placeholders
	public UnityEvent mOnStartSubmerge ;
	public UnityEvent mOnSubmerge ;
	public UnityEvent mOnStartSurface ;
	public UnityEvent mOnSurface ;

	// Instance variables
	private STATE mState ;
	private float mTimer ;										// Wait timer
	private Vector3 mInitialPos ;								// How the submarine started

	void Awake()
	{
		mInitialPos = transform.position ;
	}

	void Start()
	{
		// Otherwise snap to the surface so the surface timer is set and mOnSurface is raised
		// at start.
		if (mStartSubmerged)
		{
			SnapToSubmerged() ;
		}
		else
		{
			SnapToSurface() ;
		}
	}


	void Update ()
	{
		// We always need to decerement the timer no matter what the state because it effects the state transition
		mTimer -= EvTime.deltaGameTime ;

		// The timer only matters in SURFACED and SUBMERGED. In the other states it keeps counting
		// down without effect.
		switch (mState)
		{
			// SURFACED - if we reach the timer, switch to diving
			case STATE.SURFACED:
			{
				if (mTimer < 0)
				{
					Dive() ;
				}
				break ;
			}

			// SUBMERGED - if we reach the timer, switch to surfacing
			case STATE.SUBMERGED:
			{
				if (mTimer < 0)
				{
					Surface() ;
				}
				break ;
			}

			// DIVING - if we reach the final submerged depth, stop diving
			case STATE.DIVING: 
			{
				// Move us into the water
				transform.Translate(0, -mDiveRate*EvTime.deltaGameTime, 0) ;

				// If we hit the submerged depth - stop diving.
				if (transform.position.y <= (mInitialPos.y-mSubmergeDepth))
				{
					// Snapping removes the last frame's overshoot past the target depth and starts
					// a new submerge timer.
					SnapToSubmerged() ;
				}
				break ;
			}

			// SURFACING - if we get to our initial lower position - stop surfacing
			case STATE.SURFACING:
			{
				// Move us above water.
				transform.Translate(0, mDiveRate*EvTime.deltaGameTime, 0) ;
				// Translate moves along local up while these checks use world y, so this relies on
				// the sub being upright.
				if (transform.position.y >= (mInitialPos.y))
				{
					SnapToSurface() ;
				}
				break ;
			}

			// NONE is never assigned here; nothing moves in it.
			default:
			case STATE.NONE:
			{
				break ;
			}
		}
	}

	[ButtonAttribute("Dive", ButtonSizes.Medium)]
	public void DiveButton()
	{
		// Dive and Surface can start from any state, including partway through the opposite move.
		Dive() ;
	}

	[ButtonAttribute("Surface", ButtonSizes.Medium)]
	public void SurfaceButton()
	{
		Surface() ;
	}

	[ButtonAttribute("Snap To Submerged", ButtonSizes.Medium)]
	public void SnapToSubmergeButton()
	{
		SnapToSubmerged() ;
	}

	[ButtonAttribute("Snap To Surface", ButtonSizes.Medium)]
	public void SnapToSurfaceButton()
	{
		SnapToSurface() ;
	}

	/// <summary>
	/// Used to make the submarine dive.
	/// </summary>
	public void Dive()
	{
		// Initiate diving 
		mState = STATE.DIVING ;

		// Invoke the unity event so dependencies can watch us - like the particles for instance
		if (mOnStartSubmerge != null) 
		{
			mOnStartSubmerge.Invoke() ;
		}
	}

	/// <summary>
	/// Used to make the submarine surface
	/// </summary>
	public void Surface()
	{
		// Initiate surfacing
		mState = STATE.SURFACING ;

		// Invoke the unity event so dependencies can watch us - like the particles for instance
		if (mOnStartSurface != null) 
		{
			mOnStartSurface.Invoke() ;
		}
	}

	/// <summary>
	/// Snaps the submarine to the surface position immediately
	/// </summary>
	public void SnapToSurface()
	{
		// Update our state
		mState = STATE.SURFACED ;
		
		// Snap to the surface position
		Vector3 pos ;
		// Only y is snapped; x and z keep any horizontal movement made by other code.
		pos.x = transform.position.x ;
		pos.y = mInitialPos.y ;
		pos.z = transform.position.z ;
		transform.position = pos ;
		
		// Set the surface timer
		mTimer = mSurfaceTime.random ;
		
		// Invoke the unity event so dependencies can watch us - like the particles for instance
		if (mOnSurface != null) 
		{
			// A new random surface time has already been picked, so each stay on the surface lasts
			// a different length.
			mOnSurface.Invoke() ;
		}
	}

	/// <summary>
	/// Snaps the submarine to the submerged position immediately
	/// </summary>
	public void SnapToSubmerged()
	{
		// Update our state
		mState = STATE.SUBMERGED ;

		// Snap to the submerged position
		Vector3 pos ;
		pos.x = transform.position.x ;
		// The submerged height is always mSubmergeDepth below the height captured in Awake.
		pos.y = mInitialPos.y-mSubmergeDepth ;
		pos.z = transform.position.z ;
		transform.position = pos ;

		// Set the submerge timer
		mTimer = mSubmergeTime.random ;

		// Invoke the unity event so dependencies can watch us - like the particles for instance
		if (mOnSubmerge != null) 
		{
			mOnSubmerge.Invoke() ;
		}
	}
}
