using UnityEngine;

/// <summary>
/// Tallies for the mission being flown. GameLogic resets it when a mission is prepared and adds it
/// to the profile when the mission is won; StatManager adds it to the profile totals when checking
/// achievements during a mission.
/// </summary>
public class PlayerStat : MonoBehaviour
{
	// Star indices 0..4 are read (GameLogic's server report, the debug toggles), so five slots.
	private const int NUM_STARS = 5;

	// Stars
	public bool[] mMissionStars = new bool[NUM_STARS];
	public float[] mMissionStarTimes = new float[NUM_STARS];	// mission time at which each star was first earned

	// Times in seconds
	public float mTimeInMission;
	public float mTimeFlown;				// time off the ground

	// Pay-out
	public int mScramblePoints;
	public int mSilverEarned;
	public int mDrops;

	// Results flow
	public bool mShowUpSell;
	public bool mLeveledUp;
	public bool mGotNewScramble;

	// Targets
	public int mAirTargetsDestroyed;
	public int mSeaTargetsDestroyed;
	public int mLandTargetsDestroyed;
	public int mPracticeAirTargetsDestroyed;
	public int mPracticeSeaTargetsDestroyed;
	public int mPracticeGroundTargetsDestroyed;
	public int mBirdsKilled;
	public int mRingsHit;
	public int mItemsSpotted;

	// Flying
	public int mGroundLandings;
	public int mCarrierLandings;
	public int mGroundTakeOffs;
	public int mCarrierTakeOffs;
	public int mWaterCrashes;
	public int mGroundCrashes;
	public int mStructureCrashes;
	public int mShotDown;

	// Weapons
	public int mBulletsFired;
	public int mBombsDropped;
	public int mSupplyDrops;
	public int mRocketsFired;
	public int mTorpedoDrops;
	public int mDepthChargeDrops;

	/// <summary>
	/// Clears every tally and flag for a new mission.
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < mMissionStars.Length; i++)
		{
			mMissionStars[i] = false;
			mMissionStarTimes[i] = 0f;
		}

		mTimeInMission = 0f;
		mTimeFlown = 0f;

		mScramblePoints = 0;
		mSilverEarned = 0;
		mDrops = 0;

		mShowUpSell = false;
		mLeveledUp = false;
		mGotNewScramble = false;

		mAirTargetsDestroyed = 0;
		mSeaTargetsDestroyed = 0;
		mLandTargetsDestroyed = 0;
		mPracticeAirTargetsDestroyed = 0;
		mPracticeSeaTargetsDestroyed = 0;
		mPracticeGroundTargetsDestroyed = 0;
		mBirdsKilled = 0;
		mRingsHit = 0;
		mItemsSpotted = 0;

		mGroundLandings = 0;
		mCarrierLandings = 0;
		mGroundTakeOffs = 0;
		mCarrierTakeOffs = 0;
		mWaterCrashes = 0;
		mGroundCrashes = 0;
		mStructureCrashes = 0;
		mShotDown = 0;

		mBulletsFired = 0;
		mBombsDropped = 0;
		mSupplyDrops = 0;
		mRocketsFired = 0;
		mTorpedoDrops = 0;
		mDepthChargeDrops = 0;
	}

	/// <summary>
	/// Keeps the time of the first award; awarding a star already held changes nothing.
	/// </summary>
	public void AwardStar(int star, float time)
	{
		if (mMissionStars[star])
		{
			return;
		}
		mMissionStars[star] = true;
		mMissionStarTimes[star] = time;
	}

	public void RevokeStar(int star)
	{
		mMissionStars[star] = false;
		mMissionStarTimes[star] = 0f;
	}

	public bool HasStar(int star)
	{
		return mMissionStars[star];
	}

	public void AwardDrops(int numDrops)
	{
		mDrops += numDrops;
	}

	public void AddTimeFlown(float seconds)
	{
		mTimeFlown += seconds;
	}

	public void IncScramblePoints(int points)
	{
		mScramblePoints += points;
	}

	public void IncAirTargetDestroyed()
	{
		mAirTargetsDestroyed++;
	}

	public void IncSeaTargetDestroyed()
	{
		mSeaTargetsDestroyed++;
	}

	public void IncLandTargetDestroyed()
	{
		mLandTargetsDestroyed++;
	}

	public void IncBirdsKilled()
	{
		mBirdsKilled++;
	}

	public void IncRingsHit()
	{
		mRingsHit++;
	}

	public void IncGroundCrashes()
	{
		mGroundCrashes++;
	}

	public void IncShotDown()
	{
		mShotDown++;
	}

	public void IncBulletsFired(int num)
	{
		mBulletsFired += num;
	}

	public void IncBombsDropped(int num)
	{
		mBombsDropped += num;
	}

	public void IncSupplyDrops(int num)
	{
		mSupplyDrops += num;
	}

	public void IncRocketsFired(int num)
	{
		mRocketsFired += num;
	}

	public void IncTorpedoDrops(int num)
	{
		mTorpedoDrops += num;
	}

	public void IncDepthChargeDrops(int num)
	{
		mDepthChargeDrops += num;
	}
}
