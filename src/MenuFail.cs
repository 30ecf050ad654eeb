/*
 * Failure screen for a mission. The caller passes the reason to SetFailState, which fills in the
 * header and reason texts and starts a coroutine that either plays a crash camera before showing
 * the message panel or shows the panel at once. OpenInitiate restores normal time, chooses between
 * the restart button and the silver-lost note depending on whether the mission is a scramble, and
 * records mFailState through game.StoreMissionFail. CloseInitiate stops a coroutine that is still
 * running. OnAbort and OnRestart replace this menu with the cleanup or load menu.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class MenuFail : MenuBaseGame
{
	/// <summary>
	/// Values are stored as ints by StoreMissionFail, so reordering these members changes the
	/// recorded numbers.
	/// </summary>
	public enum FAIL_STATE
	{
		CRASHED,
		BELLYLAND,
		HEALTHZERO,
		OUTOFBOUNDS,
		TIMEDOUT,
		TIMERZERO,
		SHIPDESTROYED,
		SHIPSDESTROYED,
		FF_CRASHED,
		FF_HEALTHZERO,
		FF_OUTOFBOUNDS,
	};

	public GameObject       mTxtSilverLost;
	public TextMeshProUGUI  mTxtHeader;
	public TextMeshProUGUI  mTxtReasonFail;
	
	public GameObject       mBtnRestart;

	public GameObject       mMessagePanel;

	FAIL_STATE              mFailState;
	Coroutine               mCoroutine;

	public override void OpenInitiate()
	{
		// Restores time scale 1, because CrashSequence waits in scaled time and a paused or slowed
		// scale would stall or stretch its 3-second wait.
		game.SetTimeScale( 1.0f );

		base.OpenInitiate();

		// Scramble missions cannot be restarted and instead show the silver-lost note.
		if( game.CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE)
		{
			mTxtSilverLost.SetActive( true );
			mBtnRestart.SetActive( false );	
		}
		else
		{
			mTxtSilverLost.SetActive( false );
			mBtnRestart.SetActive( true );	
		}

        game.StoreMissionFail( (int)mFailState );
        mCoroutine = null;
	}

	public override void CloseInitiate()
	{
		if( mCoroutine != null)
		{
			StopCoroutine( mCoroutine );
			mCoroutine = null;
		}
	}

	public void OnAbort()
	{
		// A banked scramble reward is cleared only when aborting a scramble mission that has one.
		if( game.CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE && game.HasBankedScramble() )
		{
			game.ClearScrambleReward();
		}

		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuMissionCleanup");
	}

	public void OnRestart()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuLoadMission");		
	}

	public void SetFailState(FAIL_STATE s)
	{
		mFailState = s;

		// The header is reset on each call; the three free-flight states then overwrite it with
		// "FREE FLIGHT".
		mTxtHeader.text = "MISSION FAILED";

		switch(mFailState)
		{
		case FAIL_STATE.CRASHED:        mTxtReasonFail.text = "You crashed!";                      break;
		case FAIL_STATE.BELLYLAND:      mTxtReasonFail.text = "Belly Landing!";                    break;
		case FAIL_STATE.HEALTHZERO:     mTxtReasonFail.text = "Shot down!";                        break;
		case FAIL_STATE.OUTOFBOUNDS:    mTxtReasonFail.text = "You flew outside the legal area!";  break;
		case FAIL_STATE.TIMEDOUT:       mTxtReasonFail.text = "Mission Timeout!";                  break;
		case FAIL_STATE.TIMERZERO:      mTxtReasonFail.text = "Out of time!";                      break;
		case FAIL_STATE.SHIPDESTROYED:  mTxtReasonFail.text = "Ship destroyed!";                   break;
		case FAIL_STATE.SHIPSDESTROYED: mTxtReasonFail.text = "Ships destroyed!";                  break;
		case FAIL_STATE.FF_CRASHED:     mTxtReasonFail.text = "You crashed!";                      mTxtHeader.text = "FREE FLIGHT";      break;
		case FAIL_STATE.FF_HEALTHZERO:  mTxtReasonFail.text = "Shot down!";                        mTxtHeader.text = "FREE FLIGHT";      break;
		case FAIL_STATE.FF_OUTOFBOUNDS: mTxtReasonFail.text = "You flew outside the legal area!";  mTxtHeader.text = "FREE FLIGHT";      break;
		}

		SetupCameraSequence();
	}

	private void SetupCameraSequence()
	{
		// Crash, belly landing, shot down and out of bounds, including their free-flight forms,
		// use the crash camera; time and ship failures show the message right away.
		switch ( mFailState )
		{
		    case FAIL_STATE.CRASHED:         mCoroutine = StartCoroutine(CrashSequence()); break;
		    case FAIL_STATE.BELLYLAND:       mCoroutine = StartCoroutine(CrashSequence()); break;
		    case FAIL_STATE.HEALTHZERO:      mCoroutine = StartCoroutine(CrashSequence()); break;
		    case FAIL_STATE.OUTOFBOUNDS:     mCoroutine = StartCoroutine(CrashSequence()); break;
		    
		    case FAIL_STATE.FF_CRASHED:      mCoroutine = StartCoroutine(CrashSequence()); break;
		    case FAIL_STATE.FF_HEALTHZERO:   mCoroutine = StartCoroutine(CrashSequence()); break;
		    case FAIL_STATE.FF_OUTOFBOUNDS:  mCoroutine = StartCoroutine(CrashSequence()); break;

		    case FAIL_STATE.TIMEDOUT:        mCoroutine = StartCoroutine(DefaultSequence()); break;
		    case FAIL_STATE.TIMERZERO:       mCoroutine = StartCoroutine(DefaultSequence()); break;
		    case FAIL_STATE.SHIPDESTROYED:   mCoroutine = StartCoroutine(DefaultSequence()); break;
		    case FAIL_STATE.SHIPSDESTROYED:  mCoroutine = StartCoroutine(DefaultSequence()); break;
		    default:                         mCoroutine = StartCoroutine(DefaultSequence()); break;
		}
	}

    public IEnumerator DefaultSequence()
    {
        mMessagePanel.SetActive( true );

        // Finishes after one frame; the panel is already visible.
        yield return null;
    }

    public IEnumerator CrashSequence()
    {
        mMessagePanel.SetActive( false );

        // Switches to the crash camera with no blend, keeps the panel hidden for 3 seconds, then
        // shows it.
        eV.CameraManager.instance.Activate("CamCrash", eV.CameraManager.Transition.IMMEDIATE);   

        yield return new WaitForSeconds( 3.0f );

        mMessagePanel.SetActive( true );
    }
}
