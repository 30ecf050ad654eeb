/*
 * Tracks a damageable target's health fraction as reported by callers. It plays threshold-based
 * explosion and smoke effects, swaps intact and destroyed visuals, and shows either a health bar
 * or a target indicator over the target. OnDamage reports the first damaging hit and every hit
 * through messages, and at zero health calls DestroyMe. DestroyMe broadcasts the kill, sends the
 * points, disables colliders and schedules either a respawn or removal of the object. A respawn
 * deactivates and reactivates the object, so OnEnable runs Reset, which restores the saved
 * transform and visuals. The static flags gate health bars, respawns and score blips for every
 * target.
 */
using UnityEngine;
using eV;

public class TargetBase : MonoBehaviour 
{
	/// <summary>
	/// Can only be written through ShowAllHealthBars; when true, hits show health bars even on
	/// targets whose mShowHealthBar is off.
	/// </summary>
	private static bool gShowAllHealthBars = false;
	/// <summary>
	/// Gates respawning in Update and the score blip in DestroyMe; the points message in DestroyMe
	/// is sent either way.
	/// </summary>
	public static bool gAllowRespawnAndPoints = false;

	[System.Serializable]
	public class FxEvent
	{
		/// <summary>
		/// The effect fires when health crosses from above this value to at or below it.
		/// </summary>
		[Range(0.0f, 1.0f)]	public float mDamageThreshold;
		public MeshRenderer mRenderer; 
		public GameObject mExplosionPrefab;
		public Transform mExplosionParent;
		public GameObject mSmokePrefab;
		public Transform mSmokeParent;
	}

	[Header("Destruction Logic")]
	public bool mDisableCollidersWhenDestroyed = true;
	public bool mDestroyObjectWhenDestroyed = false;
	/// <summary>
	/// Zero or less destroys the object at once; otherwise Update counts this many seconds of game
	/// time down first.
	/// </summary>
	public float mDestroyObjectDelay = 0.0f;
	public bool mResetAfterDestroyed = false;
	public float mRespawnDelay = 0.0f;
	
	[Header("Respawn")]
	public bool mAllowRestoreTransform = true;

	[Header("Scoring")]
	public int mPoints = 0;
	/// <summary>
	/// Local-space offset that TargetingPoint converts to world space.
	/// </summary>
	public Vector3 mTargetingCentroid = Vector3.zero;
	
	[Header("Effects")]
	public MeshRenderer mRendererIntact;
	public MeshRenderer mRendererDestroyed;
	public GameObject mObjectIntact;
	public GameObject mObjectDestroyed;
	public FxEvent[] mEffects;
	public GameObject mExplosionPrefab;
	public Transform mExplosionParent;
	public GameObject mSmokePrefab;
	public Transform mSmokeParent;
	public ScoreBlip mPointsPrefab;

	[Header("Indicators")]
	public bool mShowHealthBar = false;
	public HealthBar mHealthBarPrefab;
	public TargetIndicator2 mTargetIndicatorPrefab;
	public float mYOffset = 0.0f;

	public delegate void OnDestroyed();
	public OnDestroyed mOnDestroyed;

	// Public Properties
	public static bool ShowAllHealthBars
	{
		set { gShowAllHealthBars = value; }
	}
	public bool ShowHealthBar { get { return mShowHealthBar; } set { mShowHealthBar = value; } }
	public Vector3 TargetingPoint { get { return transform.TransformPoint(mTargetingCentroid); } }

	private bool mDestroyed;
	/// <summary>
	/// Counted down by Update only while destroyed and respawn is allowed.
	/// </summary>
	private float mRespawnTimer = 0;

	private Vector3 mInitialPosition;
	private Vector3 mInitialScale;
	private Quaternion mInitialRotation;

	// Private Component Cache
	private GameObject mExplosionNode;
	private GameObject mSmokeNode;
	private HealthBar mHealthBar;
	private TargetIndicator2 mTargetIndicator;

	// Cached for use in messages
	private GameObject mLastProjectileOwner;
	private GameObject mLastProjectile;
	private ProjectileBase.TYPE mLastProjectileType = ProjectileBase.TYPE.NONE;

	private bool mFirstBlood;
	/// <summary>
	/// Health at which the last threshold effect fired; it starts at 1 after Reset and bounds
	/// FindEffect from above, so each threshold fires at most once per life.
	/// </summary>
	private float mPrevHealth;

	private float mDestroyObjectTimer = 0.0f;


	void Awake()
	{
		// Awake runs once, so every respawn returns to the placement the object had when it first
		// woke.
		SaveInitialTransform();

		// Legacy effects are parented under these nodes so Reset can clear them with
		// DestroyChildren.
		mExplosionNode = new GameObject("Explosion Node");
		
		if (mExplosionParent == null)
		{
			mExplosionNode.transform.SetParent(transform, false);
		}
		else
		{
			mExplosionNode.transform.SetParent(mExplosionParent, false);
		}
		
		mSmokeNode = new GameObject("Smoke Node");
		
		if (mSmokeParent == null)
		{
			mSmokeNode.transform.SetParent(transform, false);
		}
		else
		{
			mSmokeNode.transform.SetParent(mSmokeParent, false);
		}
	}

	void OnEnable()
	{
		Reset();
	}

	private void OnDestroy()
	{
		// TargetIndicator2 instances listen for this message and switch off an indicator that
		// tracks this object.
		MsgGoDestroyed.Send(gameObject);
	}

	public void Reset()
	{
		mDestroyed = false;
		mFirstBlood = false;
		mRespawnTimer = 0.0f;
		mPrevHealth = 1.0f;

		RestoreTransform();

		// Resets flags before restoring visuals and colliders; OnEnable runs after Awake, so the
		// effect nodes cleared below already exist.
		ShowDestroyed(false);
		EnableColliders(true);

		mExplosionNode.transform.DestroyChildren();
		mSmokeNode.transform.DestroyChildren();

		mLastProjectileOwner = null;
		mLastProjectile = null;
		mLastProjectileType = ProjectileBase.TYPE.NONE;

		if (mHealthBar != null)
		{
			mHealthBar.Despawn();
			mHealthBar = null;
		}

		// A new indicator is spawned only if none is held, because a health bar or DestroyMe may
		// have removed it.
		if (mTargetIndicator == null && mTargetIndicatorPrefab != null)
		{
			mTargetIndicator = TargetIndicator2.Spawn(mTargetIndicatorPrefab, transform, mYOffset);
		}
	}

	public void Update()
	{
		// While a delayed removal is pending, the respawn logic is skipped.
		if (mDestroyObjectTimer > 0.0f)
		{
			mDestroyObjectTimer -= EvTime.deltaGameTime;

			if (mDestroyObjectTimer <= 0)
			{
				Destroy(gameObject);
			}

			return;
		}

		if (mResetAfterDestroyed && TargetBase.gAllowRespawnAndPoints)
		{
			if (mDestroyed)
			{
				mRespawnTimer -= EvTime.deltaGameTime;

				if (mRespawnTimer <= 0)
				{
					// Toggling active state runs OnEnable, whose Reset clears mDestroyed and so
					// stops this countdown.
					gameObject.SetActive(false);
					gameObject.SetActive(true);
				}
			}
		}
	}

	public void OnDamage(float pct)
	{
		OnDamage(pct, null, null);
	}

	public void OnDamage(float pct, GameObject projectileOwner, GameObject projectile)
	{
		DamageTaker.DamageInfo damageInfo = new DamageTaker.DamageInfo();
		damageInfo.pct = pct;
		damageInfo.projectile = projectile;
		damageInfo.projectileOwner = projectileOwner;
		damageInfo.projectileType = ProjectileBase.TYPE.NONE;

		OnDamage(damageInfo);
	}

	public void OnDamage(DamageTaker.DamageInfo damageInfo)
	{
		if (mDestroyed)
		{
			// Once our health is empty, no more damage is taken.
			return;
		}

		// The first damaging hit after a Reset is reported with this hit's shooter and projectile.
		if (!mFirstBlood)
		{
			if (damageInfo.damageDone > 0)
			{
				mFirstBlood = true;
				MsgTargetFirstHit.Send(gameObject, damageInfo.projectileOwner, damageInfo.projectile, damageInfo.projectileType);
			}
		}

		// Effects run before the destruction check, so a threshold of 0 still fires on the killing
		// hit.
		UpdateEffects(damageInfo.pct);

		// Cached so DestroyMe can name the last shooter, even when it is called directly.
		mLastProjectileOwner = damageInfo.projectileOwner;
		mLastProjectile = damageInfo.projectile;
		mLastProjectileType = damageInfo.projectileType;

		// Health in (0, 1] shows or updates the bar, for example pct 0.4 sets it to 0.4; zero,
		// negative or above-1 values remove it.
		if ((damageInfo.pct > 0.0f) && (damageInfo.pct <= 1.0f))
		{
			if (mShowHealthBar || gShowAllHealthBars)
			{
				// The health bar takes the indicator's place while it is shown.
				RemoveTargetIndicator();
				SpawnHealthBar();

				if (mHealthBar != null)
				{
					mHealthBar.SetValue(damageInfo.pct);
				}
			}
		}
		else
		{
			HealthBar.Despawn(mHealthBar);
			mHealthBar = null;
		}

		MsgTargetHit.Send(gameObject, damageInfo.damageDone, damageInfo.projectileOwner, damageInfo.projectile, damageInfo.projectileType);

		if (damageInfo.pct <= 0.0f)
		{
			DestroyMe();
		}
	}

	/// <summary>
	/// Sets mDestroyed so later OnDamage calls are ignored; it does not check the flag itself
	/// before sending its messages.
	/// </summary>
	public void DestroyMe()
	{
		mDestroyed = true;

		MsgTargetDestroyed.Send(gameObject, mLastProjectileOwner, mLastProjectile, mLastProjectileType);
		MsgAddScramblePoints.Send(mPoints);
	
		ShowDestroyed(true);

		if (mDisableCollidersWhenDestroyed)
		{
			EnableColliders(false);
		}

		if (mOnDestroyed != null)
		{
			mOnDestroyed();
		}

		if ((mPointsPrefab != null) && (mPoints > 0) && TargetBase.gAllowRespawnAndPoints)
		{
			ScoreBlip o = ScoreBlip.Spawn(mPointsPrefab);
			o.Set3dPos(transform.position);
			o.SetValue(mPoints);
			o.Reset();
		}

		if (mResetAfterDestroyed)
		{
			// Update counts the delay down; one of zero or less respawns on the next Update.
			mRespawnTimer = mRespawnDelay;
		}

		RemoveTargetIndicator();

		if (mDestroyObjectWhenDestroyed)
		{
			// A delay of zero or less removes the object immediately; otherwise Update finishes
			// the countdown.
			if (mDestroyObjectDelay <= 0)
			{
				Destroy(gameObject);
			}
			else
			{
				mDestroyObjectTimer = mDestroyObjectDelay;
			}
		}
	}

	private void SaveInitialTransform()
	{
		mInitialPosition = transform.position;
		mInitialRotation = transform.rotation;
		mInitialScale = transform.localScale;
	}
	
	private void RestoreTransform()
	{
		// With restoring turned off, a respawned target stays where it last moved.
		if (!mAllowRestoreTransform)
		{
			return;
		}
		
		transform.position = mInitialPosition;
		transform.rotation = mInitialRotation;
		transform.localScale = mInitialScale;	
	}

	private void RemoveTargetIndicator()
	{
		if (mTargetIndicator == null)
		{
			return;
		}

		mTargetIndicator.Despawn();
		mTargetIndicator = null;
	}
	/// <summary>
	/// Does nothing once the indicator has been replaced by a health bar or removed on destruction.
	/// </summary>
	public void SetIndicatorMode(TargetIndicator2.MODE mode)
	{
		if (mTargetIndicator == null)
		{
			return;
		}
		mTargetIndicator.SetMode(mode);
	}

	private void OnDrawGizmos()
	{
		DrawGizmos(false);
	}

	private void OnDrawGizmosSelected()
	{
		DrawGizmos(true);
	}

	/// <summary>
	/// Draws a yellow sphere at indicator height (opaque when selected) and a red sphere at the
	/// targeting point.
	/// </summary>
	private void DrawGizmos(bool selected)
	{
		Color c1 = new Color(1, 1, 0, 1);
		Color c2 = new Color(1, 1, 0, 0.3f);

		if (selected)
		{
			Gizmos.color = c1;
		}
		else
		{
			Gizmos.color = c2;
		}

		Vector3 pos = transform.position;
		pos.y += mYOffset;
		Gizmos.DrawSphere(pos, 2.0f);

		Gizmos.color = new Color(1, 0, 0, 1);

		Gizmos.DrawSphere(TargetingPoint, 2.0f);
	}

	/// <summary>
	/// Spawns only the first entry's smoke, whatever its threshold.
	/// </summary>
	public void GenerateEffect()
	{
		FxEvent fx = GetFirstEffect();
	
		if (fx == null)
		{
			return;
		}

		if (fx.mSmokePrefab != null)
		{
			GameObject.Instantiate(fx.mSmokePrefab, fx.mSmokeParent);
		}
	}

	private FxEvent GetFirstEffect()
	{
		if (mEffects.Length == 0)
		{
			return null;
		}

		return mEffects[0];
	}

	/// <summary>
	/// With no FxEvent entries it uses the legacy single explosion; mPrevHealth advances only when
	/// an effect actually fires.
	/// </summary>
	private void UpdateEffects(float health)
	{
		if (mEffects.Length == 0)
		{
			UpdateEffectsLegacy(health);
			return;
		}

		FxEvent fx = FindEffect(health, mPrevHealth);

		if (fx == null)
		{
			return;
		}

		mPrevHealth = health;

		if (fx.mExplosionPrefab != null)
		{
			GameObject.Instantiate(fx.mExplosionPrefab, fx.mExplosionParent);
		}
		
		if (fx.mSmokePrefab != null)
		{
			GameObject.Instantiate(fx.mSmokePrefab, fx.mSmokeParent);
		}
	}

	private FxEvent FindEffect(float health, float prevHealth)
	{
		if (mEffects.Length == 0)
		{
			return null;
		}

		// Searches from the last entry backward for a threshold in [health, prevHealth). With
		// thresholds {0.75, 0.5, 0.25}, prevHealth 1 and health 0.3, it skips 0.25 and returns
		// 0.5. Only one effect fires per hit, so 0.75 never fires in that case.
		for (int j = mEffects.Length - 1; j >= 0; j--)
		{
			FxEvent fx = mEffects[j];

			if (fx.mDamageThreshold < prevHealth && fx.mDamageThreshold >= health)
			{
				return fx;
			}
		}

		return null;
	}

	private void UpdateEffectsLegacy(float health)
	{
		// Legacy effects fire only when health reaches zero or below.
		if (health > 0.0f)
		{
			return;
		}

		if (mExplosionPrefab != null)
		{
			GameObject.Instantiate(mExplosionPrefab, mExplosionNode.transform);
		}
		
		if (mSmokePrefab != null)
		{
			GameObject.Instantiate(mSmokePrefab, mSmokeNode.transform);
		}
	}

	private void ShowDestroyed(bool flag)
	{
		// Objects that are this game object are skipped, so the target never deactivates itself.
		if (mObjectDestroyed != null && mObjectDestroyed != gameObject)
		{
			mObjectDestroyed.SetActive(flag);
		}
		
		if (mObjectIntact != null && mObjectIntact != gameObject)
		{
			mObjectIntact.SetActive(!flag);
		}
		
		if (flag)
		{
			if (mRendererDestroyed != null)
			{
				mRendererDestroyed.enabled = true;
			}
			
			if (mRendererIntact != null)
			{
				mRendererIntact.enabled = false;
			}
		}
		else
		{
			if (mRendererDestroyed != null)
			{
				mRendererDestroyed.enabled = false;
			}
			
			if (mRendererIntact != null)
			{
				mRendererIntact.enabled = true;
			}
		}
	}

	private void EnableColliders(bool flag)
	{
		// Only colliders on this game object are affected, not those on children.
		Collider[] colliders = GetComponents<Collider>();

		foreach (Collider collider in colliders)
		{
			collider.enabled = flag;
		}
	}

	private void SpawnHealthBar() 
	{
		if (mHealthBarPrefab == null)
		{
			return;
		}

		// Repeated hits reuse the one bar already spawned.
		if (mHealthBar != null)
		{
			return;
		}

		mHealthBar = HealthBar.Spawn(mHealthBarPrefab, transform, mYOffset);
	}
}
