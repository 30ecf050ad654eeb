/*
 * Sends a zone message for each collider whose tag equals mTag when it enters, leaves or rests
 * inside this trigger, and each of the three kinds has its own on/off flag. All three callbacks
 * check the shared mEnabled flag first. Only an enter event with mDisableOnTrigger set clears that
 * flag, and it also despawns the target indicator spawned in Awake, so after that no message of
 * any kind is sent.
 */
using UnityEngine;

public class PlayerZoneTrigger : MonoBehaviour
{
	public bool mTriggerOnEnter = false;
	public bool mTriggerOnExit = false;
	public bool mTriggerOnStop = false;
	public bool mDisableOnTrigger = false;

	public string mTag = string.Empty;

	[Header ("Indicator")]
	public TargetIndicator2 mTargetIndicatorPrefab = null;
	public float mYOffset = 0;
	public float mVelocityThreshold = 1;

	TargetIndicator2 mTargetIndicator = null;
	bool mEnabled = true;

	void Awake ()
	{
		if (mTargetIndicator == null)
		{
			if (mTargetIndicatorPrefab != null)
				mTargetIndicator = TargetIndicator2.Spawn (mTargetIndicatorPrefab, transform, mYOffset);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (mEnabled == false)
			return;

		if (mTriggerOnEnter == false)
			return;

		if (other.tag != mTag)
			return;

		MsgPlyrEnterZone.Send (other.gameObject, gameObject);

		// Disabling happens only on enter; exit and stay events never switch the trigger off.
		if (mDisableOnTrigger == true)
		{
			if (mTargetIndicator != null)
				mTargetIndicator.Despawn ();
			mEnabled = false;
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (mEnabled == false)
			return;

		if (mTriggerOnExit == false)
			return;

		if (other.tag != mTag)
			return;

		MsgPlyrExitZone.Send (other.gameObject, gameObject);
	}

	void OnTriggerStay (Collider other)
	{
		if (mEnabled == false)
			return;

		if (mTriggerOnStop == false)
			return;

		if (other.tag != mTag)
			return;

		// A resting check needs a Rigidbody, so tagged colliders without one never send the stop
		// message.
		Rigidbody rb = other.GetComponent<Rigidbody> ();
		if (rb == null)
			return;

		// Speeds equal to the threshold still count as stopped. With the default of 1, a body
		// moving at 1.0 sends the message and one at 1.01 does not.
		if (rb.velocity.magnitude > mVelocityThreshold)
			return;

		MsgPlyrStopZone.Send (other.gameObject, gameObject);
	}

	public void SetIndicatorMode (TargetIndicator2.MODE mode)
	{
		if (mTargetIndicator == null)
			return;

		mTargetIndicator.SetMode (mode);
	}
}
