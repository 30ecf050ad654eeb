/*
 * Runs an interception in which six enemy bombers are marked and at least three must be brought
 * down before a final checkpoint opens. MainScript waits on the kill count, awards star 1 and arms
 * the checkpoint, then polls mFinalCheckpointHit, which HandlePlayerHitCheckpoint sets.
 * HandleTargetDestroyed counts each destroyed object that matches mEnemyAircraft. On the sixth
 * kill it starts ShowStar234 as a separate coroutine, so stars 2 to 4 can be given while
 * MainScript is still waiting on the checkpoint.
 */
using System.Collections;
using UnityEngine;

public class Mission0404 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mBomberA;
    public GameObject mBomberB;
    public GameObject mBomberC;
    public GameObject mBomberD;
    public GameObject mBomberE;
    public GameObject mBomberF;
    public GameObject mIndicatorAdder;
    public GameObject mCheckpointFinal;

    private bool mFinalCheckpointHit = false;
    /// <summary>
    /// Counts every destroyed object matching mEnemyAircraft, not only mBomberA to mBomberF.
    /// </summary>
    private int mBombersDestroyed;

    /// <summary>
    /// Combines three values with |; HandleTargetDestroyed tests destroyed objects against it with
    /// Is.
    /// </summary>
    private const Classify.C mEnemyAircraft = Classify.C.ENEMY | Classify.C.AIR | Classify.C.AIRCRAFT;

    public override void StartRestart()
    {
        base.StartRestart();

        mFinalCheckpointHit = false;
        mFinalCheckpointHit = false;
        mBombersDestroyed = 0;
    }

    public override IEnumerator MainScript()
    {
        while (!MissionReady)
        {
            yield return null;
        }

        ActivateCamera("CamPreMission");
        yield return WaitForTapOrTime(10f);

        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");

        TargetIndicatorOn(mBomberA);
        TargetIndicatorOn(mBomberB);
        TargetIndicatorOn(mBomberC);
        TargetIndicatorOn(mBomberD);
        TargetIndicatorOn(mBomberE);
        TargetIndicatorOn(mBomberF);
        DirectionPointerAdd(mIndicatorAdder, CLR_PRIMARY);

        SetMissionPhase(PHASE.RUNNING);
        EnablePlayerInput(true);
        EnableAircraftPhysics();
        ShowClock();
        StartStopwatch();

        MissionMessage("Scramble immediately to intercept and destroy incoming G3M bombers.");
        yield return new WaitForSeconds(12f);

        MissionMessage("Destroy at least 3 enemy aircraft.");
        yield return new WaitForSeconds(12f);

        MissionMessage("As you approach the enemy, adjust the throttle to match speeds.");
        yield return new WaitForSeconds(12f);

        while (mBombersDestroyed < 3)
        {
            yield return null;
        }

        // The kill count is first checked only after 36 seconds of messages, so three kills made
        // sooner are rewarded at that point.
        MissionMessage("Good job! 3 bombers Destroyed");
        GotStar1();

        yield return new WaitForSeconds(2f);

        EnableObject(mCheckpointFinal);
        SetCheckpointCurrent(mCheckpointFinal);
        DirectionPointerAdd(mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);
        yield return new WaitForSeconds(1f);

        MissionMessage("Keep destroying bombers or fly to the final checkpoint to finish the mission.");

        while (!mFinalCheckpointHit)
        {
            yield return null;
        }

        DirectionPointerClear();
        EnablePlayAreaTests(false);
        SetTimeMultiplier(1);
        yield return new WaitForSeconds(1f);
        DisableObject(mCheckpointFinal);

        StartScript(StandardEndOfMissionSequence());
    }

    public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
    {
        if (target.Is(mEnemyAircraft))
        {
            mBombersDestroyed++;

            switch (mBombersDestroyed)
            {
                case 1:
                    FlashMessage("G3M Bomber\n1 of 6 Destroyed");
                    break;
                case 2:
                    FlashMessage("G3M Bomber\n2 of 6 Destroyed");
                    break;
                case 3:
                    FlashMessage("G3M Bomber\n3 of 6 Destroyed");
                    break;
                case 4:
                    FlashMessage("G3M Bomber\n4 of 6 Destroyed");
                    break;
                case 5:
                    FlashMessage("G3M Bomber\n5 of 6 Destroyed");
                    break;
                case 6:
                    // Points at the final checkpoint with DirectionPointerSet, where MainScript
                    // used DirectionPointerAdd for the same object.
                    DirectionPointerSet(mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);
                    FlashMessage("G3M Bomber\n6 of 6 Destroyed");
                    // Runs as its own coroutine because this handler is a plain method and cannot
                    // wait out the award delay.
                    StartScript(ShowStar234());
                    MissionMessage("Fly to the final checkpoint to finish the mission.");
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Star 2 is given at once. Star 3 needs an elapsed time of 150 seconds or less when checked,
    /// so a sixth kill at 140 seconds qualifies and one at 160 seconds does not. Star 4 is given
    /// only for WILDCAT_PREMIUM.
    /// </summary>
    public IEnumerator ShowStar234()
    {
        GotStar2();
        if (GetMissionElapsedTime() <= 150f)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            GotStar3();
        }

        if (PlayerAircraftType() == PurchasablesInfo.ITEMS.WILDCAT_PREMIUM)
        {
            GotStar4();
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
        }
    }

    public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        if (checkpoint == mCheckpointFinal)
        {
            FlashMessage("Final Checkpoint!");
            mFinalCheckpointHit = true;
        }
    }
}
