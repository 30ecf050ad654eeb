/*
 * Runs a submarine hunt with two endings chosen by aircraft type. Catalina variants have the
 * carrier removed and finish with a water landing, while other aircraft return to the carrier
 * glideslope. MainScript waits until two subs are destroyed, then shows the landing setup for that
 * path and polls zone flags kept by HandlePlayerEnterZone and HandlePlayerExitZone until
 * LandedInZone reports a landing. HandleTargetDestroyed counts subs and awards stars, and
 * HandlePlayerPhotograph awards star 3 once for the transport ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// Mission0603.cs
/// 
/// Mission script class for Mission 0603 (Mission 6, Level 3) of Carrier Glide.
/// </summary>
public class Mission0603 : MissionBase 
{ 
	/// <summary>
	/// The glideslope and landing zone serve the carrier path; the water landing zone and
	/// checkpoint serve the Catalina path.
	/// </summary>
	[Header("Mission Objects")]
	public GameObject mLandingGlideslope;
	public GameObject mLandingZone; 

    public GameObject mWaterLandingZone;

	public GameObject mWaypointGroup;
	public GameObject mTargetToPhotograph;
	public GameObject mCarrier;
    public GameObject mWaterLandingCheckpoint;

	/// <summary>
	/// Set and cleared by the zone enter and exit handlers, and polled by MainScript.
	/// </summary>
	private bool mInLandingZone;
    private bool mInWaterLandingZone;
    private bool mTransportShipPhotographed;
	private int mSubmarinesDestroyed;

	/// <summary>
	/// target.Is checks destroyed objects against GROUP1 to decide whether they are submarines.
	/// </summary>
	private const Classify.C mEnemySubmarine = Classify.C.GROUP1;

	public Mission0603() 
	{
	}

	public override void StartRestart()
	{
		base.StartRestart();
		mTransportShipPhotographed = false;
		EnableObject(mWaypointGroup);
		EnableObject(mCarrier);
		// Both landing setups stay hidden until two subs are destroyed.
		DisableObject(mLandingGlideslope);
        DisableObject(mWaterLandingCheckpoint);
        DisableObject(mWaterLandingZone);  

        mSubmarinesDestroyed = 0;
	} 
	
	public override IEnumerator MainScript() 
	{ 
		while (!MissionReady) 
		{
			yield return null;
		}
		ActivateCamera("CamPreMission");

        // Catalina variants have no carrier in the scene.
        if(PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA_PREMIUM || PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA)
        {
            DisableObject(mCarrier);   
        }

        yield return WaitForTapOrTime(10.0f);

		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");

		SetMissionPhase(MissionBase.PHASE.RUNNING);

		EnablePlayerInput(true);
		EnableAircraftPhysics();
		ShowClock();
        StartStopwatch();

        MissionMessage("The navy has trapped 4 subs operating in Koshnara Bay.");
        yield return new WaitForSeconds(6);

        MissionMessage("Patrol the area and engage the the subs.");
        yield return new WaitForSeconds(6);

        MissionMessage("The enemy subs are only vulnerable when surfaced.");

        // Wait for 2 enemies to be destroyed
        while(mSubmarinesDestroyed < 2)
		{
			// Released once the handler counts the second submarine.
			yield return null;
		}
        // The patrol waypoints are removed and star 1 awarded after two subs are destroyed.
        DisableObject(mWaypointGroup);
        GotStar1(); 
        yield return new WaitForSeconds(STAR_AWARD_DELAY); 


        // This branch ends with yield break, so Catalina players never reach the carrier landing
        // below.
        if(PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA_PREMIUM || PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA)
        {
            MissionMessage("There may be more enemy submarines in the area.");
            yield return new WaitForSeconds(6);  

            MissionMessage("Destroy the remaining subs or land in the checkpoint area.");

            DirectionPointerSet(mWaterLandingZone, CLR_FRIEND);
            EnableObject(mWaterLandingCheckpoint); 
            EnableObject(mWaterLandingZone); 

            // Two stages: first wait until the player enters the zone, then until LandedInZone
            // reports a landing for the in-zone flag.
            while(!mInWaterLandingZone)
            {
                yield return null;
            }

            while (!LandedInZone(mInWaterLandingZone))
            {
                yield return null;
            }

            MissionMessage("Nice job!"); 
            DirectionPointerClear();
            EnablePlayAreaTests(false);

            SetTimeMultiplier(1);
            yield return new WaitForSeconds(1);

            DisableObject(mWaterLandingCheckpoint);
            StartScript(StandardEndOfMissionSequence());
            yield break;
        }
        MissionMessage("There may be more enemy submarines in the area.");
        yield return new WaitForSeconds(6);   

        MissionMessage("Destroy the remaining subs or return to the carrier.");

        DirectionPointerSet(mLandingZone, CLR_FRIEND);
		EnableObject(mLandingGlideslope);

		// The same two-stage wait as the water path, using the carrier landing zone flag.
		while (!mInLandingZone)
		{
			yield return null;
		}

		while (!LandedInZone(mInLandingZone))
		{
			yield return null;
		}

		DirectionPointerClear();
		EnablePlayAreaTests(false);

		SetTimeMultiplier(1);
		yield return new WaitForSeconds(1);

		DisableObject(mLandingGlideslope);
        StartScript(StandardEndOfMissionSequence());
	}

    /// <summary>
    /// Counts destroyed subs; at two, ShowStar4 checks the aircraft, and at four, star 2 is
    /// awarded.
    /// </summary>
    public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
    {
        if (target.Is(mEnemySubmarine))
        {
            mSubmarinesDestroyed++;

            switch (mSubmarinesDestroyed)
            {
                case 1:
                    FlashMessage("Submarine\n1 of 4 Destroyed");
                    break;
                case 2:
                    FlashMessage("Submarine\n2 of 4 Destroyed"); 
                    StartScript(ShowStar4()); 
                    break;
                case 3:
                    FlashMessage("Submarine\n3 of 4 Destroyed");
                    break;
                case 4:
                    FlashMessage("Submarine\n4 of 4 Destroyed");
                    GotStar2(); 
                    MissionMessage("All enemy subs destroyed.  Make your way to the final location."); 
                    break;
            }
        }
    }

    /// <summary>
    /// Star 4 goes only to Catalina variants, after STAR_AWARD_DELAY.
    /// </summary>
    public IEnumerator ShowStar4()
    {
        if(PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA || PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA_PREMIUM)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            GotStar4();  
        }
    }

	/// <summary>
	/// Star 3 is awarded only once; after a successful photograph, later photographs return at
	/// once.
	/// </summary>
	public override void HandlePlayerPhotograph()
	{	
		if (mTransportShipPhotographed)
		{
			return;
		}

		// The transport ship must be fully visible within the 2000 range; any other visibility
		// result only flashes a warning.
		VISIBILITY vis = ObjectInView(mTargetToPhotograph, 2000f);
		if (vis == VISIBILITY.VISIBLE)
		{
			mTransportShipPhotographed = true;
			TargetIndicatorOff(mTargetToPhotograph);
			FlashMessage("Transport Ship Photographed");
			GotStar3(); 
		}
		else
		{
			FlashWarning(VisibilityMessage(vis));
		}
	}

	/// <summary>
	/// Each landing zone has its own flag, so entering one does not affect the other path's wait.
	/// </summary>
	public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerEnterZone(player, zone);
		if (zone == mLandingZone)
		{
			mInLandingZone = true;
		}

        if(zone == mWaterLandingZone)
        {
            mInWaterLandingZone = true;  
        }
	}

	public override void HandlePlayerExitZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerExitZone(player, zone);
		if (zone == mLandingZone)
		{
			mInLandingZone = false;
		}

        if(zone == mWaterLandingZone)
        {
            mInWaterLandingZone = false;  
        }
	}
}
