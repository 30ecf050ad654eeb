/// <summary>
/// A float that follows mTarget as a critically damped spring: no overshoot; from rest it covers
/// about 60% of a step in the spring time set with SetTime and 90% in twice that. Update advances
/// it by dt.
/// </summary>
public class FLTSPRING
{
	public float mCurrent;
	public float mTarget;

	private float mVelocity;
	private float mTime = 1f;

	/// <summary>
	/// Spring time in seconds; 0 or less makes Update snap to the target.
	/// </summary>
	public void SetTime(float time)
	{
		mTime = time;
	}

	/// <summary>
	/// Puts the spring at rest at value: current and target equal, no velocity.
	/// </summary>
	public void Reset(float value)
	{
		mCurrent = value;
		mTarget = value;
		mVelocity = 0f;
	}

	public void Update(float dt)
	{
		if (mTime <= 0f)
		{
			mCurrent = mTarget;
			mVelocity = 0f;
			return;
		}

		// Critically damped step (as Mathf.SmoothDamp): omega = 2 / time, exp(-omega dt) taken
		// from its series so large steps stay stable.
		float omega = 2f / mTime;
		float x = omega * dt;
		float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
		float change = mCurrent - mTarget;
		float temp = (mVelocity + omega * change) * dt;
		mVelocity = (mVelocity - omega * temp) * exp;
		mCurrent = mTarget + (change + temp) * exp;
	}
}
