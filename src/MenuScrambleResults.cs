/*
 * Shows the silver earned from a scramble and banks it: base scramble points, plus a rank bonus
 * and a special reward bonus, each rolled up from zero on ticker texts. Each open runs
 * UpdateDisplay once, which banks the total, clears the reward and resets the score multiplier.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuScrambleResults : MenuBaseGame
{
    [Header("Mission Scramble Results")]
    public TextMeshProUGUI mTxtMissionName;
    public TextMeshProUGUI mTxtRankBonus;
    public TextMeshProUGUI mTxtSpecBonus;
	public TextMeshProUGUI mTxtRankName;
    public TickerText mTxtTotalSilver;
    public TickerText mTxtRankBonusSilver;
    public TickerText mTxtSpecBonusSilver;
    public TickerText mTxtTotalEarned;
    public override void OpenInitiate()
    {
        game.SetTimeScale(1f);   // ensure
        base.OpenInitiate();
        game.CheckForUpSell();
        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        Profile profile;
        MissionInfo mission;

        profile = game.Profile;
        mission = game.CurMissionInfo;

        // Simulate mission completion
        int totalStars = profile.CalcTotalStars();
        int newStars = profile.CalcNewStars(mission.mRegion, mission.mSeq, game.PlayerStat.mMissionStars);
        // Rank ids are shown one-based and come from the stars held before this mission's new
        // stars.
        mTxtRankName.text = "Rank " + (game.GetRankInfo(totalStars).mRankId+1) + " Bonus:";

        // Calc bonus
        int scramblePoints = game.PlayerStat.mScramblePoints; 
        // The multiplier uses the rank after adding this mission's new stars. Example: 1000 points
        // at multiplier 1.25 give 25% and 250 silver; a 10% reward adds 100, for 1350 in total.
        float pilotMultiplier = game.GetRankInfo(totalStars + newStars).mMultiplier;
        int pilotPct = (int)((pilotMultiplier - 1) * 100.0f);
        int pilotSilver = (int)(scramblePoints * (pilotPct / 100.0f));

        int rewardPct = game.GetScrambleReward();
        int rewardSilver = (int)(scramblePoints * (rewardPct / 100.0f));

        // Fill in data
        int totalEarned = scramblePoints + pilotSilver + rewardSilver;

        mTxtMissionName.text = mission.mName;
        mTxtTotalSilver.SetValue(0);
        mTxtTotalSilver.RollTo(scramblePoints, -1, -1f);
        mTxtRankBonus.text = pilotPct.ToStrCommas() + "%";
        mTxtRankBonusSilver.SetValue(0);
        mTxtRankBonusSilver.RollTo(pilotSilver);
        mTxtSpecBonus.text = rewardPct + "%";
        mTxtSpecBonusSilver.SetValue(0);
        mTxtSpecBonusSilver.RollTo(rewardSilver);
        mTxtTotalEarned.SetValue(0);
        mTxtTotalEarned.RollTo(totalEarned, 0, -1f);

        // Bank silver
        game.BankScrambleSilver(totalEarned);
        // Banking and clearing happen in the display step, so each open adds the total to the
        // profile again.
        game.ClearScrambleReward();

        // Clear score
        ScoreBlip.gMultiplier = 1f;

        MsgProfileChanged.Send();
    }

    public override void OpenComplete()
    {
        base.OpenComplete();
    }

    public void OnBackToBase()
    {

		if(game.PlayerStat.mShowUpSell)
		{

			MenuManager.Instance.Pop();
			MenuManager.Instance.Push("MenuUpSell");

		}
		else 
		{
			MenuManager.Instance.Pop();
			MenuManager.Instance.Push("MenuMissionCleanup");
		}


    }

    public void OnContinue()
    {
        // Continues play in the current world instead of leaving: respawns the player, restores
        // normal game time and resumes the world.
        MsgPlayerRespawn.Send();
        EvTime.timeScaleGame = 1f;

		// Pop the current popup
		game.ResumeWorld();
		MenuManager.Instance.Pop();

    }
}
