using UnityEngine;
using eV;

/// <summary>
/// Shared firing rules: fire timer, heat, ammo in clips and reload. Subclasses override
/// FireProjectile to spawn something and call the base to spend ammo.
/// </summary>
public class AircraftWeaponBase : MonoBehaviour 
{	
	[Header("Common")]
	public int mAmmoCount;			// ammo remaining in current clip
	/// <summary>
	/// -1 means unlimited spare clips. TryReload refuses only at 0, and the count goes down only
	/// while it is above 0.
	/// </summary>
	public int mNumClips;
	public int mClipSize;
	public float mFirePeriod;			// time between shots in seconds
	public float mCoolDownRate;			// rate at which the weapon will cool down per second
	public float mHeatUpRate;			// rate at which the weapon heats up by each shot
	public float mReloadTime;	// weapon reload time in seconds
	public float mAglLimit;			// Height above the ground after which weapon can be activated

	protected Vector3 mVelocity;				// Velocity of the aircraft
	protected Vector3 mTargetPos;				// the target position
	protected float mAgl;						// Alt agl of aircraft

	// Component Storage
	protected GameObject mOwner;					// Who fired the bullet

	protected AudioEffect2Player mAfxPlayer;

	// Internal State
	protected float mFireTimer = 0;				// Counter for when we can next fire
	protected float mReloadTimer = 0;
	protected float mTemperature = 0;
	protected bool mIsOverheated = false;
	protected bool mIsReloading = false;
	protected bool mFirePressed = false;
	protected int mAmmoUsed = 0;
	protected bool mLatched = false;
	/// <summary>
	/// Static, so it is shared by all weapons: only one press starts a sound until any weapon with
	/// a player releases.
	/// </summary>
	static bool mSndLatch = false;

	protected Classify mClassify;

	public bool mAutoFire = true;
	public bool mAutoReload = true;
	
	public GameObject Owner { set { mOwner = value; } }
	
	void Awake()
	{
		mAfxPlayer = GetComponent<AudioEffect2Player>();
	}

	protected virtual void Start()
	{
		mAmmoUsed = 0;

		// sort out ammo...
		mAmmoCount = mClipSize;
	}

	void OnDestroy() {
		FireReleased();
	}


	public float GetFirePeriod() {
		return mFirePeriod;
	}

	public bool IsOverHeated() {
		return mIsOverheated;
	}

	public bool IsReloading() {
		return mIsReloading;
	}

	public bool IsFirePressed() {
		return mFirePressed;
	}

	public float GetTemperature() {
		return mTemperature;
	}

	/// <summary>
	/// Goes from 1 at reload start down to 0. A reload time of zero divides by zero.
	/// </summary>
	public float GetReloadNrm() {
		return mReloadTimer / mReloadTime;
	}

	/// <summary>
	/// Otherwise the total is the current clip plus full spare clips. For example, 5 left, a clip
	/// of 20 and 2 spare clips gives 45.
	/// </summary>
	public int GetAmmoCount() {
		// return total ammo count
		if( mAmmoCount == -1 ) {
			return mAmmoCount;
		}
		else if( mNumClips == -1 ) {
			return mAmmoCount;	// unlimited
		}
		
		// limited ammo
		return mAmmoCount + mClipSize * mNumClips;
	}

	public int GetAmmoUsed() {
		return mAmmoUsed;
	}

	public bool IsAutoReload() {
		return mAutoReload;
	}

	/// <summary>
	/// Heat from a shot is checked on the next Update, so the overheat cut comes one frame after
	/// the temperature crosses 1.
	/// </summary>
	public virtual void Update()
	{

		// Update firing timer
		mFireTimer -= Time.deltaTime;

		// Allow weapon to cool off
		mTemperature -= Time.deltaTime * mCoolDownRate;

		if( mTemperature > 1.0f) {
			mIsOverheated = true;
			// Overheating releases the trigger, so firing again needs a new press once the
			// temperature has cooled back to 0.
			FireReleased();
		}

		mTemperature = Mathf.Clamp(mTemperature, 0.0f, 1.0f);
		// Because of this clamp, a fire period longer than one second acts as about one second.
		mFireTimer = Mathf.Clamp(mFireTimer, 0.0f, 1.0f);

		// Reload
		if ( mIsReloading ) 
		{
			mReloadTimer -= Time.deltaTime;
			if ( mReloadTimer <= 0.0f ) {
				mReloadTimer = 0;
				mIsReloading = false;
				// A finished reload refills the whole clip and uses one spare clip if the count is
				// positive.
				mAmmoCount = mClipSize;

				// reduce number of clips
				if ( mNumClips > 0 ) {
					mNumClips--;
				}
			}
		}

		if ( mIsOverheated && mTemperature <= 0.0f )
		{
			mTemperature = 0;
			mIsOverheated = false;
		}

		if ( mFirePressed && CanFire() ) 
		{
			// With mAutoFire off, the latch allows one shot per press until FireReleased.
			mLatched = true;
			FireProjectile();
		}
		else
		{
			// Fire button not pressed so do nothing
		}
	}

	/// <summary>
	/// Fires only at or above mAglLimit, and only when fire timer, ammo, reload and heat all allow
	/// it.
	/// </summary>
	public virtual bool CanFire()
	{
		// Is it time to fire?
		if ( mAgl < mAglLimit ) return false;

		if ( mFireTimer > 0.0f ) 
		{
			return false;
		}

		// Do we have ammo?
		if ( mAmmoCount == 0 )
		{
			return false;
		}

		// Is the weapon actually reloading?
		if ( mIsReloading)
		{
			return false;
		}

		if ( mIsOverheated ) 
		{
			return false;
		}

		// If we're not auto firing then only one press allowed - has the button already been pressed?
		if ( !mAutoFire )
		{
			if ( mLatched )
				return false;
		}

		return true;
	}

	public void SetVelocity( Vector3 velocity )
	{
		mVelocity = velocity;
	}

	public void SetTargetPos( Vector3 targetPos ) {
		mTargetPos = targetPos;
	}

	public void SetAgl( float agl ) {
		mAgl = agl;
	}

	public virtual void FirePressed() {
		mFirePressed = true;
		// The sound starts on the press, not on each shot.
		if( mAfxPlayer != null && !mSndLatch ) {
			mAfxPlayer.Play();
			mSndLatch = true;
		}
	}

	public virtual void FireReleased() {
		mFirePressed = false;
		mLatched = false;
		if( mAfxPlayer != null ) {
			mAfxPlayer.Stop();
			mSndLatch = false;
		}
	}

	public virtual void FireProjectile() 
	{
		if (mFirePeriod != 0.0f ) {
			mFireTimer = mFirePeriod;
		} else {
			mFireTimer = 0;
		}

		// Counting down from -1 never reaches the 0 that stops firing or starts a reload, so -1
		// stays unlimited.
		mAmmoCount--;
		mAmmoUsed++;

		// Example: 0.25 per shot with no cooling overheats on the fifth shot, since exactly 1.0
		// does not count.
		mTemperature += mHeatUpRate;

		// Have we reached the end of this clip? attempt reload if so
		if ( mAmmoCount == 0 && mAutoReload ) 
		{
			TryReload();
		}
	}

	public void PlayWeaponSound() {
		if( mAfxPlayer != null ) {
			mAfxPlayer.Play();
		}
	}

	/// <summary>
	/// Refuses only when there are no spare clips. Calling it during a reload restarts the timer.
	/// </summary>
	public virtual void TryReload() {
		if ( mNumClips == 0 ) {
			return;
		}

		mIsReloading = true;
		mReloadTimer = mReloadTime;
	}

	public void SetClassify(Classify c) {
		mClassify = c;
	}
}
