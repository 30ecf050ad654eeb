/*
 * Acts as the app-level controller between menus, the hangar and the missions. It keeps the
 * player's Profile and the item, mission, aircraft and rank databases, and it loads hangar and
 * mission worlds through WorldManager. It spawns and equips the player or hangar aircraft, and it
 * directs the in-flight camera from the active weapon. Start must run before anything else,
 * because it builds the profile, the databases and the message handlers that every other method
 * uses. The usual order is PrepMission, then gameplay, then CheckForRankUp before
 * UpdateStatsToProfile, which copies mission stats into the profile and saves it. Purchases and
 * unlocks also change the profile, then save it and send MsgProfileChanged.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;

using Amazon;
using Amazon.S3;
using com.ootii.Messages;

using PathologicalGames;

using eV;

using Sirenix.OdinInspector;


// MonoBehavior that drives the game logic.  Actually, it exposes properties and
// methods to drive the app layer game logic, but delegates actual game playing
// to the Scene which is also a MonoBehaviour

/// <summary>
/// Our external Game Logic as Distinct from the internal aircraft specific stuff
/// </summary>

 public class GameLogic : MonoBehaviour {

  ////////////////////////////////////////////////////////////////////////
  ////////////////////////////////////////////////////////////////////////
  //
  // Properties
  //

  private const uint NO_ADS_UUID = 12001000;   // Make Ads Go away 
  /// <summary>
  /// This is the purchasable UUID whose owned quantity, multiplied by that item's mFloat1, gives
  /// the banked scramble reward in GetScrambleReward.
  /// </summary>
  private const uint SCRAMBLE_REWARD = 27000000;

  /// <summary>
  /// The daily-bonus streak counts from 1 up to this value. One more consecutive day after that
  /// wraps it back to 1.
  /// </summary>
  private const int MAX_DAILY_REWARDS = 5;
  private const float MIN_BOMB_AGL = 150.0f;   // Can detect target on ground from here
  private const float MIN_BOMB_END_AGL = 40.0f;   // Can detect target on ground from here
  /// <summary>
  /// In bomb camera mode the bomb view is used only when the aircraft's AGL is above this when the
  /// mode is entered. At or below it, the follow view is used instead.
  /// </summary>
  private const float MIN_BOMB_CAM_AGL = 25.0f;
  /// <summary>
  /// CheckForUpSell also uses this value as the base of its chance: it is multiplied by mUpSellPct
  /// to give the dice threshold.
  /// </summary>
  private const float MIN_BOMB_IMPACT_CAM_AGL = 100.0f;

  public enum MissionEndMode {
    SUCCESS,
    ABORT,
    CRASH,
    DESTORYED,
    WANDERED,
    NONE,
  };

  public enum HangarCamMode {
    HANGAR,
    SUPPLY_PLANE,
    SUPPLY_CRATES,
  }

  [Header ( "Player Input Properties" )]
  public AircraftInputMultiplexer mPlayerInputMultiplexer;
  public AircraftControllerScreen mPlayerControllerScreen;
  public AircraftControllerAccelerometer mPlayerControllerAccelerometer;
  public AircraftAutoLevel mPlayerAutoLevel;

  private String mWorldToLoad;
  private AircraftBase mPlayerAircraft;	// The player aircraft.
  private AircraftBase mHangarAircraft;	// The aircraft shown in the hangar.
  private MissionInfo mCurMissionInfo;
  private AircraftInfo mCurAircraftInfo;
  private PurchasablesInfo mMaxArmor;

  private String mPlayerStartPointName;

  //Rank Variables
  public int mToNextLevel;
  /// <summary>
  /// Holds 0 when no daily reward is pending. Otherwise it holds the streak day (1 to
  /// MAX_DAILY_REWARDS) set by CheckTimeResponse, and GotDailyReward clears it.
  /// </summary>
  public int mNeedAward;
  public Sprite[] mRankSprites;

  //sound
  public bool mMusicOn;
  public bool mSFXOn;

  /////////////////////////////////////////////////////////////
  private Profile mProfile;
  private PlayerStat mStat;

  private RanksInfoList mRankInfoList;
  private MissionInfoList mMissionInfoList;
  private AircraftInfoList mAircraftInfoList;
  private PurchasablesInfoList mPurchaseableInfoList;

  private GameServices mGameServices;
  private BundleManager mBundleManager;

  /// <summary>
  /// This is the last game time scale passed to SetTimeScale. PauseWorld and ResumeWorld save and
  /// restore it, and the camera director reads it to end slow motion.
  /// </summary>
  private float mTimeScale;

  public CamAircraft mCamPlayer;
  public CamSourceToTarget mCamContext;
  public CamBombFollower mCamBombFollower;
  public CamLookAtThrough mCamBombFollower2;

  public MixerChannelManager mMixChanManager;

  public GameObject mEmptyGunPrefab;

  public SpawnPool mHudIndicatorPool;

  public ContextManager mContextManager;
  public eV.InterActManager mInterActManager;

  /// <summary>
  /// Holds the hangar load request: the requested uuid, the completion callback, the loaded prefabs
  /// or bundle assets, and the live aircraft and locked-display instances.
  /// </summary>
  private HangarAircraftData mHangerData = new HangarAircraftData();

  /// <summary>
  /// Set and read only by outside callers through MissionReady; nothing in this class reads it.
  /// </summary>
  private bool mMissionReady;

  ////////////////////////////////////////////////////////////
  ////////////////////////////////////////////////////////////
  //
  // Getter and Setter Methods
  //

  [Range ( 0, 1f )]
  public float mUpSellPct = 0.20f;

  public AircraftBase PlayerAircraft {
    get { return mPlayerAircraft; }
  }

  public AircraftBase HangarAircraft {
    get { return mHangarAircraft; }
  }

  public MissionInfo CurMissionInfo {
    get { return mCurMissionInfo; }
    set { mCurMissionInfo = value; }
  }

  public AircraftInfo CurAircraftInfo {
    get { return mCurAircraftInfo; }
    set { mCurAircraftInfo = value; }
  }

  public PlayerStat PlayerStat {
    get { return mStat; }
  }

  public Profile Profile {
    get { return mProfile; }
  }

  public PurchasablesInfo MaxArmor {
    get { return mMaxArmor; }
  }

  public bool MissionReady {
    get { return mMissionReady; }
    set { mMissionReady = value; }
  }

  ////////////////////////////////////////////////////////////////////////
  ////////////////////////////////////////////////////////////////////////
  //
  // Public Methods
  //

  public static bool LayerTerrainOrWater( GameObject go ) {
    // Returns true only for objects on layer 4 or layer 8; every other layer gives false.
    if ( go.layer == 4 ) return true;
    if ( go.layer == 8 ) return true;
    return false;
  }

  /// <summary>
  /// Order matters here. The Resources databases load first, then saved JSON copies replace them,
  /// and both happen before LoadProfile, which looks up the last aircraft and adds default-owned
  /// items from those lists.
  /// </summary>
  void Start() {
    // Keeps the device screen from dimming or sleeping while the app runs.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    mGameServices = GameServices.Instance;

    PlayerCameraInit();

    // first time startup.  handle it here
    if ( !Directory.Exists( GetSavePath() ) ) {
      // If the save folder is missing, this is treated as the first launch: the folder is created
      // and the event is reported to game services once.
      FirstTimeSetup();
      mGameServices.StoreFirstTimeStartup();
    }

    // A fresh Profile is created first and then filled from disk by LoadProfile below. If there is
    // no saved file, its defaults remain.
    mProfile = new Profile();
    mStat = GetComponent<PlayerStat>();

    // These are the built-in databases. They stay in use unless a non-empty saved copy exists in
    // the save folder.
    mRankInfoList = RanksInfoList.CreateFromResource( "Databases/Ranks" );
    mMissionInfoList = MissionInfoList.CreateFromResource( "Databases/Missions" );
    mAircraftInfoList = AircraftInfoList.CreateFromResource( "Databases/Aircraft" );
    mPurchaseableInfoList = PurchasablesInfoList.CreateFromResource( "Databases/Purchasable" );

    mBundleManager = FindObjectOfType<BundleManager>();

    mNeedAward = 0;

    // Saved copies were written XOR-scrambled by SaveDatabaseToFile. LoadDatabaseFromFile
    // unscrambles them and returns null when the file is missing, in which case the Resources
    // version is kept.
    string json = LoadDatabaseFromFile( "Purchasable.json" );
    if ( !string.IsNullOrEmpty( json ) ) {
      mPurchaseableInfoList = PurchasablesInfoList.CreateFromJson( json );
    }
    json = LoadDatabaseFromFile( "Missions.json" );
    if ( !string.IsNullOrEmpty( json ) ) {
      mMissionInfoList = MissionInfoList.CreateFromJson( json );
    }
    json = LoadDatabaseFromFile( "Aircraft.json" );
    if ( !string.IsNullOrEmpty( json ) ) {
      mAircraftInfoList = AircraftInfoList.CreateFromJson( json );
    }

    // Time query results from game services reach CheckTimeResponse through this handler as part
    // of the daily reward flow.
    mGameServices.mMessageHandler += OnMessageHandler;
    // LoadProfile already calls GivePlayerOwnedItems; it is called again here after loading.
    LoadProfile();
    GivePlayerOwnedItems();

    MsgPurchaseResult.Add( OnPurchaseResult );
    MsgRateResponse.Add ( OnRateResponse );
    MsgTargetDestroyed.Add( HandleTargetDestroyed );

  }

  /// <summary>
  /// If the player accepts or declines the rate prompt, NeedShowRateUs returns false from then on,
  /// and the change is saved. "Later" leaves the flag set so the prompt can appear again.
  /// </summary>
  void OnRateResponse( IMessage msg ) {
    MsgRateResponse response = msg.Data as MsgRateResponse;
    switch ( response.mResposne ) {
      case MsgRateResponse.RESPONSE.R_DECLINED:
      case MsgRateResponse.RESPONSE.R_ACCEPTED:
        this.Profile.mCanShowRateUs = false;
        this.SaveProfile ( true );
        break;
      case MsgRateResponse.RESPONSE.R_LATER:
        break;
    }
  }

  /// <summary>
  /// Only successful purchases unlock anything. The store product id is matched to a purchasable
  /// and unlocked through UnlockItemByProductId, which also saves the profile.
  /// </summary>
  void OnPurchaseResult( IMessage msg ) {
    MsgPurchaseResult result = msg.Data as MsgPurchaseResult;
    if ( result.mResult ) {
      UnlockItemByProductId( result.mProductId );
    }
  }

  void OnDestroy() {
  }

  /// <summary>
  /// Only a successful time query is handled. Other game service responses are ignored here.
  /// </summary>
  void OnMessageHandler( GameServices.RESPONSE response, GameServices.GameServicesData data ) {
    if ( response == GameServices.RESPONSE.TIME_QUERY_SUCCESS ) {
      CheckTimeResponse( data.serverDateTime );
    }
  }

  /// <summary>
  /// Decides the daily bonus from server time (milliseconds since the Unix epoch) and the saved
  /// last bonus date. The result goes into mNeedAward and mProfile.mDailyBonuses and is not saved
  /// until GotDailyReward.
  /// </summary>
  void CheckTimeResponse( long serverTimeMs ) {
    // A reward already waiting is not calculated again. Without this, each repeated time query
    // would push the streak forward again.
    if ( mNeedAward > 0 ) return;

    DateTime nowTime = CalcDateTime( serverTimeMs );

    // An empty saved date means no bonus has ever been claimed.
    string nextRewardDateStr = mProfile.mLastBonusDate;

    // On first play the streak starts at day 1.
    if ( nextRewardDateStr == string.Empty ) {
      mProfile.mDailyBonuses = 1;
      mNeedAward = 1;
      Debug.Log( "No previous date saved, give award for first time play" );
    } else {
      // The consecutive-day window runs from midnight one day after the last bonus to midnight two
      // days after it. Example: last bonus on day 10 at 15:00 gives a window from day 11 at 00:00
      // to day 12 at 00:00.
      DateTime checkDateStart = Convert.ToDateTime( nextRewardDateStr ).AddDays( 1 ).Date; //Used to calculate if enough time has passed without a login
      DateTime checkDateEnd = Convert.ToDateTime( nextRewardDateStr ).AddDays( 2 ).Date; //Used to calculate if enough time has passed without a login
      Debug.Log( "Now Date: " + nowTime.ToLongDateString() );
      Debug.Log( "Next Reward Date: " + checkDateStart.ToLongDateString() );

      // A login inside the window continues the streak. For example, day 5 followed by a login
      // inside the window becomes 6, which is above MAX_DAILY_REWARDS, so it wraps to 1.
      if ( nowTime > checkDateStart && nowTime < checkDateEnd ) {
        mProfile.mDailyBonuses++;
        if ( mProfile.mDailyBonuses > MAX_DAILY_REWARDS ) {
          mProfile.mDailyBonuses = 1;
        }
        mNeedAward = mProfile.mDailyBonuses;
        Debug.Log( "A day has passed, give another reward!" );
      } else if ( nowTime > checkDateStart ) {
        // The window was missed (now is at or past its end), so the streak restarts at day 1 and
        // is still awarded.
        mProfile.mDailyBonuses = 1;
        mNeedAward = mProfile.mDailyBonuses;
        Debug.Log( "A day has passed, give another reward!" );
      } else {
        Debug.Log( "Not enough time has passed" );
      }
    }
  }
  /// <summary>
  /// The folder path always ends in "/ACPP/". Every save and database file is written directly
  /// inside it.
  /// </summary>
  private static void FirstTimeSetup() {
    Directory.CreateDirectory( GetSavePath() );
  }

  void Update() {
    PlayerCameraUpdate();
  }

  /// <summary>
  /// Tears down every loaded world and the previous world group. It then queues the mission's
  /// scenes in order: scene 0, 1, 2, then the HD world and HD mission scenes if HD scenery is on.
  /// Finally it loads them all as one "MissionWorld" group without waiting. CurMissionInfo must be
  /// set first.
  /// </summary>
  public void LoadMissionWorldAsync() {
    WorldManager.Instance.DestroyAllWorlds();
    if ( mCurrentWorldGroup != null )
      mCurrentWorldGroup.UnloadScenes();
    WorldManager.Instance.ClearScenesToLoad();


    // Each scene slot is optional. A null slot is skipped, so a mission can use one, two or three
    // base scenes.
    if ( mCurMissionInfo.mScene0 != null ) {
      WorldManager.Instance.AddSceneToLoad( mCurMissionInfo.mScene0 );
    }
    if ( mCurMissionInfo.mScene1 != null ) {
      WorldManager.Instance.AddSceneToLoad( mCurMissionInfo.mScene1 );
    }
    if ( mCurMissionInfo.mScene2 != null ) {
      WorldManager.Instance.AddSceneToLoad( mCurMissionInfo.mScene2 );
    }
    // The HD layers are added only when the profile enables HD scenery. DestroyHDWorld and
    // LoadHDWorld can toggle the HD world later without reloading the mission.
    if ( mProfile.mHDSceneryEnabled ) {
      if ( mCurMissionInfo.mWorldHD != null ) {
        WorldManager.Instance.AddSceneToLoad( mCurMissionInfo.mWorldHD );
      }
      if ( mCurMissionInfo.mMissionHD != null ) {
        WorldManager.Instance.AddSceneToLoad( mCurMissionInfo.mMissionHD );
      }
    }

    // Assets from the worlds just destroyed are freed before the new group starts loading.
    Resources.UnloadUnusedAssets();
    mCurrentWorldGroup = WorldManager.Instance.LoadWorldsAsync( "MissionWorld" );
  }

  /// <summary>
  /// Adds only the HD world scene to the existing "MissionWorld" group, and loads it synchronously.
  /// </summary>
  public void LoadHDWorld() {
    WorldManager.Instance.ClearScenesToLoad();
    if ( mCurMissionInfo.mWorldHD != null ) {
      WorldManager.Instance.AddSceneToLoad( mCurMissionInfo.mWorldHD );
    }
    WorldManager.Instance.LoadWorlds( "MissionWorld" );
  }

  /// <summary>
  /// Removes the HD world sub-world from "MissionWorld" if it is loaded. The base mission scenes
  /// stay.
  /// </summary>
  public void DestroyHDWorld() {
    GameObject hdWorld = WorldManager.Instance.FindSubWorld( "MissionWorld", mCurMissionInfo.mWorldHD );
    if ( hdWorld != null ) {
      GameObject.Destroy( hdWorld );
    }
  }

  public AircraftInputMultiplexer GetAircraftInputMultiplexer() {
    return mPlayerInputMultiplexer;
  }

  public AircraftControllerScreen GetAircraftControllerScreen() {
    return mPlayerControllerScreen;
  }

  /// <summary>
  /// Prepares the loaded mission world for play. It applies the cloud setting, spawns the equipped
  /// player aircraft, recalibrates tilt input and clears the per-mission stats. It also counts the
  /// start, which CheckForAds needs before any ad can show.
  /// </summary>
  public void PrepMission() {
    SetCloudState( mProfile.mCloudsEnabled );
    SpawnAndSetupPlayerAircraft();
    RecalibrateAccelerometer();
    mStat.Reset();

    // Only scramble missions let targets respawn and give points.
    if ( mCurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE ) {
      TargetBase.gAllowRespawnAndPoints = true;
    } else {
      TargetBase.gAllowRespawnAndPoints = false;
    }

    eV.Environment.BuildEnvironmentMapHelper();

    // A new mission has not banked its scramble silver yet.
    mHasBankedScramble = false;

    mProfile.mMissionsStarted++;

    // Puts the camera director back to NONE/FOLLOW so the first update after spawning snaps the
    // camera without smoothing.
    PlayerCameraInit();

    // This allows CheckForAds to return true after this mission. OnWatchedAd clears it again.
    mHasStartedMissionForAd = true;
  }

  /// <summary>
  /// Builds the player aircraft for CurAircraftInfo. It first tries the aircraft's bundle, falls
  /// back to Resources, then applies hit points and armor, weapons and engine/armor upgrades, and
  /// wires cameras, input and auto-level. Any failure to get an asset, an instance or an
  /// AircraftBase makes it return quietly. In the last case mPlayerAircraft is left null.
  /// </summary>
  public void SpawnAndSetupPlayerAircraft() {

    GameObject asset = null;

    // The start is reported with the player's total star count at that moment.
    mGameServices.StoreStartedMission( mCurMissionInfo.mRegion, mCurMissionInfo.mSeq, mProfile.CalcTotalStars() );

    // The start point comes from the MissionBase in the loaded world. It is null when none exists,
    // and PositionAircraftAtStartpoint uses it without a check.
    AircraftStartPoint startPoint = GetRandomStartPoint();

    // An empty bundle name means the aircraft ships in Resources. A missing bundle or failed
    // bundle load also falls back to Resources below.
    if ( !String.IsNullOrEmpty( mCurAircraftInfo.mBundle ) ) {
      Debug.Log( "Getting Bundle: " + mCurAircraftInfo.mBundle );
      Bundle b = mBundleManager.GetBundleByName( mCurAircraftInfo.mBundle );

      if ( b == null ) {
        Debug.Log( "Bundle is null?" );
      }
      BundleAsset ba = b == null ? null : new BundleAsset( b.GetBundleName(), mCurAircraftInfo.mPrefabName, b.GetVersion() );
      if ( ba == null ) {
        Debug.Log( "bundleAsset is null?" );
      }

      Debug.Log( "Bundle Asset: " + mCurAircraftInfo.mPrefabName );

      asset = b == null ? null : b.LoadAsset( ba ) as GameObject;
    }

    // The same prefab name is used for both the bundle asset and the Resources path.
    if ( asset == null ) {
      asset = Resources.Load( mCurAircraftInfo.mPrefabName ) as GameObject;
    }

    if ( asset == null ) {
      return;
    }

    GameObject newAircraft = Instantiate( asset ) as GameObject;
    if ( newAircraft == null ) {
      return;
    }

    mPlayerAircraft = newAircraft.GetComponent<AircraftBase>();
    if ( mPlayerAircraft == null ) {
      return;
    }
    // Other code finds the player aircraft by the "Player" tag.
    mPlayerAircraft.tag = "Player";

    // Weapons are built before SetupAircraftEngineArmor, and both pick items for mCurAircraftInfo.
    // SetupAircraftEngineArmor also fills MaxArmor for the UI.
    ApplyAircraftParameters( mPlayerAircraft, mCurAircraftInfo );
    CreateWeapons( mPlayerAircraft );
    SetupAircraftEngineArmor();

    // Both the chase camera and the context camera use the new aircraft as their reference.
    mCamPlayer.SetTargetAircraft( mPlayerAircraft );
    mCamContext.SetSource( mPlayerAircraft.transform );
    PositionAircraftAtStartpoint( mPlayerAircraft, startPoint );

    // The input multiplexer writes into the aircraft's inputState, and the aircraft keeps a
    // reference back to the multiplexer.
    mPlayerInputMultiplexer.SetState( mPlayerAircraft.inputState );
    mPlayerAircraft.InputMultiplexer = mPlayerInputMultiplexer;

    mPlayerAutoLevel.SetAircraft( mPlayerAircraft );
  }
  /// <summary>
  /// Copies hit points and armor from the database entry into the aircraft's DamageTaker, if there
  /// is one. Reset is called last so that the new hit points are in effect.
  /// </summary>
  public void ApplyAircraftParameters( AircraftBase aircraft, AircraftInfo data ) {
    DamageTaker damageTaker = aircraft.gameObject.GetComponent<DamageTaker>();
    if ( damageTaker != null ) {
      damageTaker.HitPoints = data.mHitPoints;
      damageTaker.HitPointsBase = data.mHitPoints;
      damageTaker.Armor = data.mArmor;
      // This is called after HitPoints and HitPointsBase are set, so the new values apply.
      damageTaker.Reset();
    }
  }

  /// <summary>
  /// Places mPlayerAircraft at the start point's saved state: ground or air, with cruise speed if
  /// the point asks for it. Input starts off (EnablePlayerInput turns it on later) and the engine
  /// starts running.
  /// </summary>
  public void PositionAircraftAtStartpoint( AircraftBase aircraft, AircraftStartPoint startPoint ) {
    mPlayerAircraft.SetStateSnapshot( startPoint.mState, startPoint.OnGround, startPoint.mUseAircraftCruiseSpeed );

    // The aircraft is parented to the start point's parent and keeps its world position
    // (worldPositionStays is true).
    mPlayerAircraft.transform.SetParent( startPoint.transform.parent, true );
    mPlayerAircraft.EnableInput( false );
    mPlayerAircraft.EngineOn( true, false );

    // Some start points keep physics off until something else enables it.
    if ( startPoint.mEnablePhysics ) {
      mPlayerAircraft.EnablePhysics();
    } else {
      mPlayerAircraft.DisablePhysics();
    }
  }

  /// <summary>
  /// Replaces all weapons on the aircraft with the best owned part in each weapon category for
  /// CurAircraftInfo. CurAircraftInfo must therefore describe this aircraft. With hangar set,
  /// supply drops and camera parts are left out. If no gun is owned, an empty gun package is added
  /// and selected so the weapon system always has a gun slot.
  /// </summary>
  public void CreateWeapons( AircraftBase aircraft, bool hangar = false ) {

    GameObject asset = null;
    GameObject newObject;

    // Indexed by category value, so every category must be below MAX.
    PurchasablesInfo[] parts = new PurchasablesInfo[(int)PurchasablesInfo.CATEGORIES.MAX];
    // The purchasables list is scanned once. For each category, the owned child item of this
    // aircraft with the highest mSortOrder is kept. Example: two owned bomb racks with sort orders
    // 1 and 3 leave only the one with order 3.
    for ( int idx = 0 ; idx < mPurchaseableInfoList.GetNumItems() ; idx++ ) {
      PurchasablesInfo item = mPurchaseableInfoList.GetItem( idx );

      // The hangar branch leaves out DROPS and CAMERA. Otherwise both branches apply the same
      // pick-highest rule.
      if ( hangar ) {
        if ( item.mParentUUID == mCurAircraftInfo.mUUID && mProfile.HasPurchasable( item.mUUID ) ) {
          //weapons
          if ( item.mCategory == (int)PurchasablesInfo.CATEGORIES.GUNS ||
          item.mCategory == (int)PurchasablesInfo.CATEGORIES.BOMBS ||
          item.mCategory == (int)PurchasablesInfo.CATEGORIES.TORPEDOS ||
          item.mCategory == (int)PurchasablesInfo.CATEGORIES.DEPTHCHARGES ||
          item.mCategory == (int)PurchasablesInfo.CATEGORIES.ROCKETS
          ) {
            // The first match for a category fills the slot. Later matches replace it only with a
            // strictly higher mSortOrder, so on a tie the earlier list item stays.
            if ( parts[item.mCategory] == null ) {
              parts[item.mCategory] = item;
            } else if ( item.mSortOrder > parts[item.mCategory].mSortOrder ) {
              parts[item.mCategory] = item;
            }
          }
        }
      } else {
        // Flight loadout: this branch also includes supply drops and the camera.
        if ( item.mParentUUID == mCurAircraftInfo.mUUID && mProfile.HasPurchasable( item.mUUID ) ) {
          //weapons
          if ( item.mCategory == (int)PurchasablesInfo.CATEGORIES.GUNS ||
          item.mCategory == (int)PurchasablesInfo.CATEGORIES.BOMBS ||
          item.mCategory == (int)PurchasablesInfo.CATEGORIES.DROPS ||
          item.mCategory == (int)PurchasablesInfo.CATEGORIES.TORPEDOS ||
          item.mCategory == (int)PurchasablesInfo.CATEGORIES.DEPTHCHARGES ||
          item.mCategory == (int)PurchasablesInfo.CATEGORIES.ROCKETS ||
          item.mCategory == (int)PurchasablesInfo.CATEGORIES.CAMERA
          ) {
            if ( parts[item.mCategory] == null ) {
              parts[item.mCategory] = item;
            } else if ( item.mSortOrder > parts[item.mCategory].mSortOrder ) {
              parts[item.mCategory] = item;
            }
          }
        }
      }
    }

    // Weapons are cleared before the new packages are added, so calling this again does not stack
    // duplicates.
    AircraftWeaponSystem weaponSystem = aircraft.GetComponent<AircraftWeaponSystem>();
    // Every existing weapon package is removed here before the chosen parts are instantiated.
    weaponSystem.DeleteAllWeapons();

    // Packages are added in category index order, because the parts array is walked by index.
    foreach ( PurchasablesInfo part in parts ) {
      if ( part == null ) continue;
      if ( part.mResource == null ) continue;

      // The bundle is named by the aircraft, not by the part. If that bundle or the part's asset
      // fails to load, the part falls back to Resources.
      if ( !String.IsNullOrEmpty( mCurAircraftInfo.mBundle ) ) {

        Debug.Log( "Getting Bundle: " + mCurAircraftInfo.mBundle );
        Bundle b = mBundleManager.GetBundleByName( mCurAircraftInfo.mBundle );

        if ( b == null ) {
          Debug.Log( "Bundle is null?" );
        }
        BundleAsset ba = b == null ? null : new BundleAsset( b.GetBundleName(), part.mResource, b.GetVersion() );

        if ( ba == null ) {
          Debug.Log( "bundleAsset is null?" );
        }

        Debug.Log( "Bundle Asset: " + part.mResource );

        asset = b == null ? null : b.LoadAsset( ba ) as GameObject;
        if ( asset == null ) {
          asset = Resources.Load( part.mResource ) as GameObject;
        }
      } else {
        asset = Resources.Load( part.mResource ) as GameObject;
      }
      // The part is parented under the aircraft with its local transform kept (worldPositionStays
      // is false), so the prefab's offset is kept relative to the airframe.
      newObject = Instantiate( asset ) as GameObject;
      newObject.transform.SetParent( aircraft.transform, false );

      WeaponPackage wepPack = newObject.GetComponent<WeaponPackage>();
      weaponSystem.AddWeaponPackage( wepPack );
    }
    // If no gun was picked, the empty gun prefab is added and made the active weapon.
    if ( parts[(int)PurchasablesInfo.CATEGORIES.GUNS] == null ) {
      newObject = Instantiate( mEmptyGunPrefab ) as GameObject;
      newObject.transform.SetParent( aircraft.transform, false );

      WeaponPackage wepPack = newObject.GetComponent<WeaponPackage>();
      weaponSystem.AddWeaponPackage( wepPack );
      weaponSystem.SetWeapon( PurchasablesInfo.CATEGORIES.GUNS );
    }

    // The aircraft's Classify component is passed to the weapon system last, after all packages
    // are in place.
    Classify cfy = aircraft.GetComponent<Classify>();
    weaponSystem.SetClasify( cfy );
  }

  /// <summary>
  /// Applies the best owned engine and armor for CurAircraftInfo to mPlayerAircraft, using the
  /// highest mSortOrder like CreateWeapons. It also records the highest-sorted armor for this
  /// aircraft whether owned or not. If nothing is owned, the aircraft keeps its defaults.
  /// </summary>
  private void SetupAircraftEngineArmor() {

    PurchasablesInfo engine = null;
    PurchasablesInfo armor = null;
    PurchasablesInfo maxArmor = null;

    //get the engine
    for ( int idx = 0 ; idx < mPurchaseableInfoList.GetNumItems() ; idx++ ) {
      // For an engine item, mFloat1 is the value passed to SetEngineData.
      PurchasablesInfo item = mPurchaseableInfoList.GetItem( idx );
      if ( item.mParentUUID == mCurAircraftInfo.mUUID && mProfile.HasPurchasable( item.mUUID ) ) {
        //engine
        if ( item.mCategory == (int)PurchasablesInfo.CATEGORIES.ENGINES ) {
          if ( engine == null ) {
            engine = item;
          } else if ( item.mSortOrder > engine.mSortOrder ) {
            engine = item;
          }
        }
      }
    }

    // If no engine upgrade is owned, SetEngineData is not called.
    if ( engine != null ) {
      mPlayerAircraft.SetEngineData( engine.mFloat1 );
    }

    //get the armor
    for ( int idx = 0 ; idx < mPurchaseableInfoList.GetNumItems() ; idx++ ) {
      PurchasablesInfo item = mPurchaseableInfoList.GetItem( idx );
      // Ownership is checked inside this loop, because maxArmor must also consider armor the
      // player has not bought.
      if ( item.mParentUUID == mCurAircraftInfo.mUUID ) {
        //armor
        if ( item.mCategory == (int)PurchasablesInfo.CATEGORIES.ARMOR ) {
          if ( mProfile.HasPurchasable( item.mUUID ) ) {
            if ( armor == null ) {
              armor = item;
            } else if ( item.mSortOrder > armor.mSortOrder ) {
              armor = item;
            }
          }

          // maxArmor tracks the top armor tier available for this aircraft. When no armor item
          // exists for it, MaxArmor becomes null.
          if ( maxArmor == null ) {
            maxArmor = item;
          } else if ( maxArmor.mSortOrder < item.mSortOrder ) {
            maxArmor = item;
          }
        }
      }
    }

    if ( armor != null ) {
      mPlayerAircraft.SetArmorData( armor.mFloat1 );
    }

    // MaxArmor is replaced on every spawn, so it always describes the current aircraft.
    mMaxArmor = maxArmor;
  }

  /// <summary>
  /// Recalibrates tilt input and resets stats for an aircraft already in place. Unlike PrepMission,
  /// it does not spawn anything. The multiplexer lookup result is not used.
  /// </summary>
  public void SetupPlayerAircraft() {
    // Get our Input Mux so we know who is publishing
    GetAircraftInputMultiplexer();

    // Setup our accelerometer.
    RecalibrateAccelerometer();

    // Reset our stats
    mStat.Reset();
  }

  /// <summary>
  /// Replaces the profile with a new one that holds only default-owned items, saves and pushes it,
  /// and tells listeners the profile changed.
  /// </summary>
  public void ClearProfile() {
    mProfile = new Profile();
    GivePlayerOwnedItems();
    SaveProfile( true );
    MsgProfileChanged.Send();
  }

  /// <summary>
  /// The received JSON is stored scrambled in the save folder, and Start reads it back on the next
  /// launch in place of the Resources version.
  /// </summary>
  public void OnReceivePurchaseableDatabase( string json ) {
    SaveDatabaseToFile( json, "Purchasable.json" );
    PurchasablesInfoList.CreateFromJson( json );
  }

  public void OnReceiveAircraftDatabase( string json ) {
    SaveDatabaseToFile( json, "Aircraft.json" );
    AircraftInfoList.CreateFromJson( json );
  }

  public void OnReceiveMissionsDatabase( string json ) {
    SaveDatabaseToFile( json, "Missions.json" );
    MissionInfoList.CreateFromJson( json );
  }

  /// <summary>
  /// The file is written as XOR-scrambled text directly in the save folder. An existing file of
  /// that name is overwritten.
  /// </summary>
  public void SaveDatabaseToFile( string json, string fileName ) {
    File.WriteAllText( GetSavePath() + fileName, Scramble( json ) );
  }

  /// <summary>
  /// Returns null when the file does not exist, otherwise the unscrambled text. Start treats null
  /// or empty as "keep the built-in database".
  /// </summary>
  public string LoadDatabaseFromFile( string fileName ) {
    if ( !File.Exists( GetSavePath() + fileName ) ) {
      return null;
    }

    string newData = File.ReadAllText( GetSavePath() + fileName );
    newData = Scramble( newData );
    return newData;
  }

  /// <summary>
  /// Reads the raw bytes with no unscrambling. It returns null when the file is missing.
  /// </summary>
  public byte[] LoadFileToBytes( string fileName ) {
    if ( !File.Exists( GetSavePath() + fileName ) ) {
      return null;
    }

    byte[] bytes = File.ReadAllBytes( GetSavePath() + fileName );
    return bytes;
  }

  /// <summary>
  /// XORs every UTF-16 character with a fixed key. Applying the same XOR twice gives the original
  /// value back, so one method both scrambles on save and unscrambles on load. The output has the
  /// same length as the input.
  /// </summary>
  public string Scramble( string text ) {
    int key = 129;

    var result = new StringBuilder( text.Length );

    for ( var iChar = 0 ; iChar < text.Length ; iChar++ ) {
      var ch = text[iChar];
      // The key is 129, so only the low bits of each character change and every result is still a
      // valid char.
      ch = (char)( ch ^ key );
      result.Append( ch );
    }

    return result.ToString();
  }

  /// <summary>
  /// Every save increments mVersion, so the copy pushed to the server always has a higher version
  /// than the one saved before. Pass false to write only to local disk.
  /// </summary>
  public void SaveProfile( bool pushToServer = true ) {
    // Update our profile version so we get synced across devices
    ++mProfile.mVersion;

    // Set the users last airplane, but only if it is a valid purchasable
    if ( CurAircraftInfo != null && mProfile.HasPurchasable( CurAircraftInfo.mUUID ) ) {
      // mLastAircraft changes only when the current aircraft is owned, so LoadProfile never
      // restores an aircraft the player does not own.
      mProfile.mLastAircraft = CurAircraftInfo.mUUID;
    }

    Debug.Log( "Saving to: " + GetSavePath() + "profiles.json" );
    // The profile is written to profiles.json in the save folder before any server push.
    mProfile.SaveToJsonFile( GetSavePath() + "profiles.json", true );
    if ( pushToServer ) PushProfile();
  }

  /// <summary>
  /// Fills mProfile from profiles.json, adds default-owned items, selects the last used aircraft,
  /// and applies saved audio, control and frame rate settings. The databases must be loaded first.
  /// </summary>
  public void LoadProfile() {

    Debug.Log( "Loading from: " + GetSavePath() + "profiles.json" );
    mProfile.LoadFromJsonFile( GetSavePath() + "profiles.json", true );

    // Items marked owned in the database are added to every loaded profile, including ones saved
    // before such items existed.
    GivePlayerOwnedItems();

    // If mLastAircraft matches no aircraft, CurAircraftInfo gets whatever GetItemFromUuid returns
    // for a missing uuid.
    CurAircraftInfo = mAircraftInfoList.GetItemFromUuid( mProfile.mLastAircraft );

    mMixChanManager.SetChannelVolume( (int)POOLS.MASTER, mProfile.MasterVolume );
    mMixChanManager.SetChannelVolume( (int)POOLS.MUSIC, mProfile.MusicVolume );
    mMixChanManager.SetChannelVolume( (int)POOLS.SFX, mProfile.EffectsVolume );
    mMixChanManager.SetChannelVolume( (int)POOLS.UI, mProfile.UiVolume );
    mMixChanManager.SetChannelVolume( (int)POOLS.ENGINE, mProfile.EngineVolume );
    mMixChanManager.SetChannelVolume( (int)POOLS.TARGET, mProfile.UiVolume );

    // Tilt steering is turned off when the profile selects the on-screen joystick.
    EnableAccelerometer( !mProfile.mIsUsingJoystick );
    SetAccelerometerSensitivity();
    SetAccelerometerDeadZone();
    // The "limit frame rate" setting gives 30 frames per second; otherwise 60.
    Application.targetFrameRate = mProfile.mLimitFrameRate ? 30 : 60;
    mProfile.SetLastRunVersion( Application.version );
  }

  /// <summary>
  /// Set by BankScrambleSilver and cleared by PrepMission. It marks whether the current mission's
  /// scramble points were already turned into silver.
  /// </summary>
  private bool mHasBankedScramble;
  public bool HasBankedScramble() {
    return mHasBankedScramble;
  }

  /// <summary>
  /// Sets the scramble reward item's quantity to 0, which makes GetScrambleReward return 0, and
  /// saves.
  /// </summary>
  public void ClearScrambleReward() {
    mProfile.SetPurchasableQty( SCRAMBLE_REWARD, 0 );
    SaveProfile( true );
  }

  /// <summary>
  /// The reward is the owned quantity times the item's mFloat1, rounded toward zero by the int
  /// cast. Example: quantity 3 with mFloat1 2.5 gives 7.
  /// </summary>
  public int GetScrambleReward() {
    if ( !mProfile.HasPurchasable( SCRAMBLE_REWARD ) ) return 0;
    PurchasablesInfo info = mPurchaseableInfoList.FindItemByUuid( SCRAMBLE_REWARD );

    return (int)( mProfile.GetPurchasable( SCRAMBLE_REWARD ).qty * info.mFloat1 );
  }

  /// <summary>
  /// Adds the silver, saves, zeroes the mission's scramble points and marks the mission as banked,
  /// so HasBankedScramble becomes true until the next PrepMission.
  /// </summary>
  public void BankScrambleSilver( int silver ) {
    this.Profile.IncSilver( silver );
    SaveProfile( true );
    this.PlayerStat.mScramblePoints = 0;
    mHasBankedScramble = true;
  }

  /// <summary>
  /// On Android, asks the current Unity activity for its internal files directory through JNI. On
  /// any other platform, or if the call throws, it returns an empty string and logs a warning on
  /// failure.
  /// </summary>
  public static string GetAndroidContextInternalFilesDir() {
    string filesDir = string.Empty;

    if ( Application.platform == RuntimePlatform.Android ) {
      try {
        // The AndroidJavaClass and AndroidJavaObject handles are disposed by the using blocks once
        // the path string is copied out.
        using ( AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ) {
          using ( AndroidJavaObject activity =
          jc.GetStatic<AndroidJavaObject>( "currentActivity" ) ) {
            filesDir = activity.Call<AndroidJavaObject>( "getFilesDir" ).Call<string>( "getAbsolutePath" );
          }
        }
      } catch ( Exception e ) {
        Debug.LogWarning( "Error fetching native Android internal storage dir: " + e.Message );
      }
    }
    return filesDir;
  }

  /// <summary>
  /// Built fresh on each call. On non-Android platforms the directory part is empty, so the result
  /// is the rooted path "/ACPP/".
  /// </summary>
  public static string GetSavePath() {
    string ret = GetAndroidContextInternalFilesDir() + "/ACPP/";
    Debug.Log( ret );
    return ret;
  }

  /// <summary>
  /// These accelerometer helpers do nothing when no accelerometer controller is assigned.
  /// </summary>
  public void EnableAccelerometer( bool flag ) {
    if ( mPlayerControllerAccelerometer != null ) {
      mPlayerControllerAccelerometer.enabled = flag;
    }
  }

  public void RecalibrateAccelerometer() {
    if ( mPlayerControllerAccelerometer != null ) {
      mPlayerControllerAccelerometer.Recalibrate();
    }
  }

  public void SetAccelerometerSensitivity() {
    if ( mPlayerControllerAccelerometer != null ) {
      mPlayerControllerAccelerometer.SetSensitivity( mProfile.mAccelXSens, mProfile.mAccelYSens );
    }
  }

  public void SetAccelerometerDeadZone() {
    if ( mPlayerControllerAccelerometer != null ) {
      mPlayerControllerAccelerometer.SetDeadZone( mProfile.mAccelXDead, mProfile.mAccelYDead );
    }
  }

  private bool mHasStartedMissionForAd = false;
  /// <summary>
  /// Ads show only after all of these are true: at least one mission was ever started, a mission
  /// was started since the last watched ad, the device has more than 700 MB of memory, no-ads is
  /// not owned, and the ad cooldown has passed. After that, a roll of 0 to 99 gives a 50% chance.
  /// </summary>
  public bool CheckForAds() {

    Debug.Log( "Checking for Ads (Missions Started): " + this.Profile.mMissionsStarted );
    // A profile that has never started a mission never sees an ad.
    if ( this.Profile.mMissionsStarted == 0 ) {
      return false;
    }

    Debug.Log( "Have we started a mission: " + mHasStartedMissionForAd );
    // PrepMission sets this flag and OnWatchedAd clears it, so at most one ad is offered per
    // started mission.
    if ( !mHasStartedMissionForAd ) {
      return false;
    }

    Debug.Log( "Checking for Ads (High Memory): " + HighMemoryDevice() );
    if ( !HighMemoryDevice() ) {
      return false;
    }

    Debug.Log( "Checking for Ads (Has Purchasable): " + mProfile.HasPurchasable( NO_ADS_UUID ) );
    // Owning the no-ads purchasable turns ads off completely.
    if ( mProfile.HasPurchasable( NO_ADS_UUID ) ) {
      return false;
    }

    Debug.Log( "Checking for Ads (Time Lapsed): " + AdManager2.Instance.HasEnoughTimePassedSinceLastAd() );
    if ( !AdManager2.Instance.HasEnoughTimePassedSinceLastAd() ) {
      return false;
    }

    // Range with int arguments leaves out the upper bound, so the roll is 0 to 99. Rolls of 50 or
    // more (half of them) show an ad.
    int diceRoll = UnityEngine.Random.Range( 0, 100 );
    Debug.Log( "Checking for Ads (Dice roll [show if >= 50]): " + diceRoll );

    return ( diceRoll >= 50 );
  }

  /// <summary>
  /// Sets the up-sell flag at random. The threshold is MIN_BOMB_IMPACT_CAM_AGL times mUpSellPct,
  /// which is 100 × 0.20 = 20 by default. The roll is 1 to 99, so rolls 1 to 20 (20 of 99) set it
  /// to true.
  /// </summary>
  public void CheckForUpSell() {
    mStat.mShowUpSell = ( UnityEngine.Random.Range( 1, 100 ) <= ( MIN_BOMB_IMPACT_CAM_AGL * mUpSellPct ) );
  }

  /// <summary>
  /// Counts the normal, gold and special missions and allows four stars for each. Example: 12 such
  /// missions give 48. Scramble missions are not counted.
  /// </summary>
  public int GetTotalStarsAvail() {
    int availStars = 0;
    for ( int idx = 0 ; idx < mMissionInfoList.GetNumItems() ; idx++ ) {
      if ( mMissionInfoList.GetItem( idx ).mType == MissionInfo.MissionType.NORMAL ||
      mMissionInfoList.GetItem( idx ).mType == MissionInfo.MissionType.GOLD ||
      mMissionInfoList.GetItem( idx ).mType == MissionInfo.MissionType.SPECIAL
      ) {
        availStars++;
      }
    }

    return availStars * 4;
  }

  /// <summary>
  /// Must run before UpdateStatsToProfile. It compares the rank for the current total with the rank
  /// after this mission's new stars are added. UpdateStatsToProfile awards those stars and pays the
  /// rank-up bonus based on mLeveledUp.
  /// </summary>
  public void CheckForRankUp() {

    // newStars counts only stars earned this run that the profile does not already hold for this
    // mission.
    int totalStars = mProfile.CalcTotalStars();
    int newStars = mProfile.CalcNewStars( mCurMissionInfo.mRegion, mCurMissionInfo.mSeq, mStat.mMissionStars );
    RanksInfo startR = GetRankInfo( totalStars );
    RanksInfo endR = GetRankInfo( totalStars + newStars );

    mStat.mGotNewScramble = false;
    // A scramble mission counts as newly unlocked when its star requirement falls in (total, total
    // + newStars] and it is not owned yet. Example: total 18, new 3 and a requirement of 20 sets
    // the flag; a requirement of 18 does not.
    int lim = mMissionInfoList.GetNumScrambleMissions();
    for ( int idx = 0 ; idx < lim ; idx++ ) {
      MissionInfo missinfo = mMissionInfoList.GetScrambleMission( idx );
      if ( missinfo.mStarReq > totalStars && missinfo.mStarReq <= ( totalStars + newStars ) && !this.Profile.HasPurchasable( missinfo.mPurchasableUuid ) ) {
        mStat.mGotNewScramble = true;
      }
    }

    // Crossing into a different rank marks a level-up. mLeveledUp is only ever set here, never
    // cleared.
    if ( endR.mRank != startR.mRank ) {
      mStat.mLeveledUp = true;
    }
  }

  /// <summary>
  /// Finds the rank from a star count through the rank list, and does no extra handling of missing
  /// ranks.
  /// </summary>
  public RanksInfo GetRankInfo( int numStars ) {
    RanksInfo rank = mRankInfoList.FindRankByStars( numStars );

    return rank;
  }

  /// <summary>
  /// Rank ids are used as list indices, so the next rank is at mRankId + 1. It returns null for a
  /// null rank or when the current rank is the last one.
  /// </summary>
  public RanksInfo GetNextRankInfo( RanksInfo curRank ) {
    if ( curRank == null ) {
      return null;
    }
    // Example: with 10 ranks, rank id 9 is the highest, so 9 + 1 = 10 is at least 10 and the
    // result is null.
    if ( curRank.mRankId + 1 >= mRankInfoList.GetNumItems() ) {
      return null;
    }

    return mRankInfoList.GetItem( curRank.mRankId + 1 );
  }

  /// <summary>
  /// Copies a finished mission's results into the profile. It awards stars and times, adds currency
  /// and drops, pays any rank-up bonus, adds per-aircraft and lifetime counters, then saves,
  /// reports to game services, checks achievements and sends MsgProfileChanged. It expects the
  /// player aircraft to still exist and CheckForRankUp to have run.
  /// </summary>
  public void UpdateStatsToProfile( int totSilver, int totGold ) {

    int totNewStars = 0;

    mStat.mSilverEarned = totSilver;

    // totNewStars counts every star earned in this run, already-held ones included. It is only
    // used in the completed-mission report.
    for ( int idx = 0 ; idx < mStat.mMissionStars.Length ; idx++ ) {
      if ( mStat.mMissionStars[idx] ) {
        totNewStars++;
      }
    }

    // Set stars awarded
    mProfile.AwardStars( mCurMissionInfo.mRegion, mCurMissionInfo.mSeq, mStat.mMissionStars, mStat.mMissionStarTimes );
    mProfile.SetTimeInMission( mCurMissionInfo.mRegion, mCurMissionInfo.mSeq, mStat.mTimeInMission );

    // Set silver and gold
    mProfile.IncSilver( totSilver );
    mProfile.IncGold( totGold );
    mProfile.IncDrops( mStat.mDrops );
    mProfile.SetPctBonus( 0 );

    // The rank is looked up again after AwardStars, so the bonus is the one for the rank just
    // reached.
    if ( mStat.mLeveledUp ) {
      RanksInfo rInfo = GetRankInfo( mProfile.CalcTotalStars() );
      mProfile.IncSilver( rInfo.mSilverAward );
      mProfile.IncDrops( rInfo.mDropsAward );
      mProfile.mSilverEarned += rInfo.mSilverAward;
    }

    // Per-aircraft stats are created the first time an aircraft finishes a mission.
    if ( !mProfile.HasAircraftStats( CurAircraftInfo.mUUID ) )
      mProfile.AddAircraftStats( CurAircraftInfo.mUUID );

    AircraftStats stats = mProfile.GetAircraftStats( CurAircraftInfo.mUUID );

    // Ammo used by each weapon in each package is added to the matching stat by category.
    // Categories not listed, such as the camera, add nothing.
    AircraftWeaponSystem weps = PlayerAircraft.GetWeaponSystem();

    for ( int idx = 0 ; idx < weps.GetNumWeaponPackages() ; idx++ ) {
      WeaponPackage wepPack = weps.GetWeaponPackage( idx );

      for ( int idx2 = 0 ; idx2 < wepPack.mWeapons.Count ; idx2++ ) {

        if ( wepPack.mCategory == PurchasablesInfo.CATEGORIES.GUNS )
          mStat.IncBulletsFired( wepPack.mWeapons[idx2].GetAmmoUsed() );

        if ( wepPack.mCategory == PurchasablesInfo.CATEGORIES.BOMBS )
          mStat.IncBombsDropped( wepPack.mWeapons[idx2].GetAmmoUsed() );

        if ( wepPack.mCategory == PurchasablesInfo.CATEGORIES.DROPS )
          mStat.IncSupplyDrops( wepPack.mWeapons[idx2].GetAmmoUsed() );

        if ( wepPack.mCategory == PurchasablesInfo.CATEGORIES.ROCKETS )
          mStat.IncRocketsFired( wepPack.mWeapons[idx2].GetAmmoUsed() );

        if ( wepPack.mCategory == PurchasablesInfo.CATEGORIES.TORPEDOS )
          mStat.IncTorpedoDrops( wepPack.mWeapons[idx2].GetAmmoUsed() );

        if ( wepPack.mCategory == PurchasablesInfo.CATEGORIES.DEPTHCHARGES )
          mStat.IncDepthChargeDrops( wepPack.mWeapons[idx2].GetAmmoUsed() );

        wepPack.mWeapons[idx2].GetAmmoCount();
      }
    }

    // Per-aircraft counters increase only when a mission completes, so started and completed stay
    // equal for this record.
    stats.mMissionsStartedPerAircraft++;
    stats.mMissionsCompletedPerAircraft++;
    stats.mGroundTargetsPerAircraft += mStat.mLandTargetsDestroyed;
    stats.mAirTargetsDestroyedPerAircraft += mStat.mAirTargetsDestroyed;
    stats.mShipsDestroyedPerAircraft += mStat.mSeaTargetsDestroyed;
    stats.mMinutesFlownPerAircraft += mStat.mTimeInMission;

    mProfile.SetAircraftStats( CurAircraftInfo.mUUID, stats );


    // Increment Stats on Profile
    if ( CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE ) {
      // Time and counts for scramble missions are kept apart from normal mission totals. Lifetime
      // totals below include both.
      mProfile.mTimeInScramble += mStat.mTimeInMission;
      mProfile.mScrambleMissionsFlown++;
    } else {
      mProfile.mTimeInMission += mStat.mTimeInMission;
      mProfile.mMissionsCompleted++;
    }



    mProfile.mTimeFlown += mStat.mTimeFlown;

    mProfile.mAirTargetsDestroyed += mStat.mAirTargetsDestroyed;
    mProfile.mSeaTargetsDestroyed += mStat.mSeaTargetsDestroyed;
    mProfile.mGroundTargetsDestroyed += mStat.mLandTargetsDestroyed;

    mProfile.mPracticeAirTargetsDestroyed += mStat.mPracticeAirTargetsDestroyed;
    mProfile.mPracticeSeaTargetsDestroyed += mStat.mPracticeSeaTargetsDestroyed;
    mProfile.mPracticeGroundTargetsDestroyed += mStat.mPracticeGroundTargetsDestroyed;

    mProfile.mRingsHit += mStat.mRingsHit;

    mProfile.mGroundLandings += mStat.mGroundLandings;
    mProfile.mCarrierLandings += mStat.mCarrierLandings;
    mProfile.mGroundTakeOffs += mStat.mGroundTakeOffs;
    mProfile.mCarrierTakeOffs += mStat.mCarrierTakeOffs;
    mProfile.mWaterCrashes += mStat.mWaterCrashes;
    mProfile.mGroundCrashes += mStat.mGroundCrashes;
    mProfile.mStructureCrashes += mStat.mStructureCrashes;
    mProfile.mShotDown += mStat.mShotDown;
    mProfile.mBulletsFired += mStat.mBulletsFired;
    mProfile.mBombsDropped += mStat.mBombsDropped;
    mProfile.mSupplyDrops += mStat.mSupplyDrops;
    mProfile.mItemsSpotted += mStat.mItemsSpotted;
    mProfile.mBirdsKilled += mStat.mBirdsKilled;


    // The profile is saved and pushed before the game services report.
    SaveProfile( true );

    // Scramble results are reported with the silver earned. Normal results also include each of
    // the five star flags and the new total stars.
    if ( CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE ) {
      mGameServices.StoreCompletedScramble( mCurMissionInfo.mRegion, mCurMissionInfo.mSeq, mStat.mTimeInMission, totSilver );
    } else {
      mGameServices.StoreCompletedMission( mCurMissionInfo.mRegion, mCurMissionInfo.mSeq, mStat.mTimeInMission, totNewStars, totSilver,
        mProfile.GetSilver(), mProfile.GetGold(),
        mStat.mMissionStars[0], mStat.mMissionStars[1], mStat.mMissionStars[2], mStat.mMissionStars[3], mStat.mMissionStars[4], mProfile.CalcTotalStars() );
    }

    StatManager.Instance.CheckForAchievements();

    MsgProfileChanged.Send();
  }

  /// <summary>
  /// Returns the silver for one star. The first-time amount is used if the profile does not hold
  /// that star yet; otherwise the repeat amount.
  /// </summary>
  public int CalcSilverAward( int region, int mission, int star ) {
    // This check must happen before AwardStars, or every star would look like a repeat.
    bool initial = !mProfile.HasStar( region, mission, star );

    return GetSilverAmt( region, mission, star, initial );
  }

  /// <summary>
  /// Star indices 0 to 4 map to mS1 through mS5 of the mission found by region and sequence. Any
  /// other index gives 0. Example: star 2 on a new mission returns mS3.mSilverInitial.
  /// </summary>
  public int GetSilverAmt( int region, int mission, int star, bool initial = true ) {

    MissionInfo minfo = mMissionInfoList.FindMissionInfoByRegion( region, mission );

    int silverAmt = 0;
    switch ( star ) {
      case 0:
        silverAmt = initial ? minfo.mS1.mSilverInitial : minfo.mS1.mSilverSubsequent;
        break;
      case 1:
        silverAmt = initial ? minfo.mS2.mSilverInitial : minfo.mS2.mSilverSubsequent;
        break;
      case 2:
        silverAmt = initial ? minfo.mS3.mSilverInitial : minfo.mS3.mSilverSubsequent;
        break;
      case 3:
        silverAmt = initial ? minfo.mS4.mSilverInitial : minfo.mS4.mSilverSubsequent;
        break;
      case 4:
        silverAmt = initial ? minfo.mS5.mSilverInitial : minfo.mS5.mSilverSubsequent;
        break;
      default:
        silverAmt = 0;
        break;
    }
    return silverAmt;
  }

  /// <summary>
  /// This starts the daily reward check. The answer comes later through OnMessageHandler and
  /// CheckTimeResponse, and the UI then polls ReadyForDailyReward.
  /// </summary>
  public void CheckDailyReward() {
    mGameServices.GetTimeAsync();
  }

  /// <summary>
  /// Returns 0 when nothing is due, otherwise the streak day to award.
  /// </summary>
  public int ReadyForDailyReward() {
    return mNeedAward;
  }

  /// <summary>
  /// Call this after the reward is given. It clears the pending flag and stamps the last bonus date
  /// with the latest server time, so the next window is measured from this claim.
  /// </summary>
  public void GotDailyReward() {
    //Reset the bonus money counter
    mNeedAward = 0;

    //Update the clock
    DateTime nowTime = CalcDateTime( mGameServices.mGsData.serverDateTime );
    // The timestamp comes from the most recent time query stored in game services, not from the
    // device clock.
    mProfile.SetLastBonusDate( nowTime );
    SaveProfile( true );
  }
  /// <summary>
  /// Converts milliseconds since the Unix epoch to a UTC DateTime. Example: 86,400,000 ms is
  /// exactly one day after the epoch.
  /// </summary>
  public DateTime CalcDateTime( long timeMs ) {
    return new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddMilliseconds( timeMs );
  }

  public void EnableBackgroundScene( bool flag ) {
    WorldManager.Instance.EnableWorlds( flag );
  }

  /// <summary>
  /// Switches the hangar view immediately. HANGAR turns off all child scenes, and each supply mode
  /// shows only its own scene. It does nothing if no "HangarChildActivator" object exists, and it
  /// skips the child step if that object lacks the component.
  /// </summary>
  public void SetHangarCameraMode( HangarCamMode mode ) {
    GameObject childActivatorObj = GameObject.Find( "HangarChildActivator" );
    if ( childActivatorObj == null ) return;
    eV.ChildActivator childActivator = childActivatorObj.GetComponent<eV.ChildActivator>();

    switch ( mode ) {
      case HangarCamMode.HANGAR:
        CameraManager.instance.Activate( "CamHangar1", CameraManager.Transition.IMMEDIATE );
        if ( childActivator ) childActivator.DeactivateAll();
        break;
      case HangarCamMode.SUPPLY_PLANE:
        CameraManager.instance.Activate( "CamSupplyPlane", CameraManager.Transition.IMMEDIATE );
        if ( childActivator ) childActivator.ActivateExclusive( "SupplyDropPlaneScene" );
        break;
      case HangarCamMode.SUPPLY_CRATES:
        CameraManager.instance.Activate( "CamSupplyDrop", CameraManager.Transition.IMMEDIATE );
        if ( childActivator ) childActivator.ActivateExclusive( "SupplyDropCrateScene" );
        break;
    }
  }

  /// <summary>
  /// TryPurchaseItemWithSilver and TryPurchaseItemWithGold return the same numbers as plain ints.
  /// </summary>
  public enum PURCHASE_RESULT {
    ERROR = 0,
    SUCCESS = 1,
    SHORT_SILVER = -1,
    SHORT_GOLD = -2
  };

  /// <summary>
  /// Buys an item that may cost both silver and gold. It checks silver first, then gold, and
  /// charges only when both are enough. On a shortfall, deltaAmt is the missing amount. Example:
  /// 300 silver against a price of 500 returns SHORT_SILVER with deltaAmt 200. An unknown uuid
  /// returns ERROR with deltaAmt 0.
  /// </summary>
  public PURCHASE_RESULT TryPurchaseItem( uint uuid, out int deltaAmt ) {
    PurchasablesInfo info = mPurchaseableInfoList.FindItemByUuid( uuid );

    deltaAmt = 0;

    if ( info == null ) return PURCHASE_RESULT.ERROR;

    // Because silver is checked first, a player short of both currencies is only told about
    // silver.
    if ( mProfile.mSilver < info.mSilver ) {
      deltaAmt = info.mSilver - mProfile.mSilver;
      return PURCHASE_RESULT.SHORT_SILVER;
    }

    if ( mProfile.mGold < info.mGold ) {
      deltaAmt = info.mGold - mProfile.mGold;
      return PURCHASE_RESULT.SHORT_GOLD;
    }

    // Both currencies are deducted only after both checks pass, so a failed purchase never takes
    // part of the price.
    mProfile.DecGold( info.mGold );
    mProfile.DecSilver( info.mSilver );

    mProfile.AddPurchasable( uuid );

    SaveProfile();

    // Every successful purchase is reported through StoreUnlockedPlane with its uuid, whatever
    // kind of item it is.
    mGameServices.StoreUnlockedPlane( uuid );

    MsgProfileChanged.Send();
    return PURCHASE_RESULT.SUCCESS;
  }

  /// <summary>
  /// Silver-only purchase. It returns 0 for an unknown item, -1 with the shortfall in deltaAmt, or
  /// 1 on success. Any gold price is ignored.
  /// </summary>
  public int TryPurchaseItemWithSilver( uint uuid, out int deltaAmt ) {
    PurchasablesInfo info = mPurchaseableInfoList.FindItemByUuid( uuid );

    deltaAmt = 0;

    if ( info == null ) return 0;

    if ( mProfile.mSilver < info.mSilver ) {
      deltaAmt = info.mSilver - mProfile.mSilver;
      return -1;
    }

    mProfile.DecSilver( info.mSilver );
    mProfile.AddPurchasable( uuid );

    SaveProfile();

    mGameServices.StoreUnlockedPlane( uuid );

    MsgProfileChanged.Send();
    return 1;
  }

  /// <summary>
  /// Gold-only purchase. It returns 0 for an unknown item, -2 with the shortfall in deltaAmt, or 1
  /// on success. Any silver price is ignored.
  /// </summary>
  public int TryPurchaseItemWithGold( uint uuid, out int deltaAmt ) {
    PurchasablesInfo info = mPurchaseableInfoList.FindItemByUuid( uuid );

    deltaAmt = 0;

    if ( info == null ) return 0;

    if ( mProfile.mGold < info.mGold ) {

      deltaAmt = info.mGold - mProfile.mGold;
      return -2;
    }

    mProfile.DecGold( info.mGold );
    mProfile.AddPurchasable( uuid );

    SaveProfile();

    mGameServices.StoreUnlockedPlane( uuid );

    MsgProfileChanged.Send();
    return 1;
  }

  /// <summary>
  /// The multiplier of the rank matching the player's current total stars.
  /// </summary>
  public float GetCurrentRankFactor() {
    int curStars = this.Profile.CalcTotalStars();
    RanksInfo rank = GetRankInfo( curStars );

    return rank.mMultiplier;
  }

  /// <summary>
  /// This is the uuid of the last hangar load request. DestroyHangarAircraft does not clear it.
  /// </summary>
  public uint GetHangarAircraftUuid() {
    return mHangerData.mUuid;
  }

  /// <summary>
  /// Destroys the displayed hangar aircraft and its locked display and clears the instance
  /// references, so the next ShowHangarAircraftLoaded or ShowHangarLocked builds new ones. The
  /// requested uuid and loaded prefabs are kept.
  /// </summary>
  public void DestroyHangarAircraft() {
    if ( mHangarAircraft != null ) {
      GameObject.Destroy( mHangarAircraft.gameObject );
    }
    if ( mHangerData.mAircraftInstance != null ) {
      GameObject.Destroy( mHangerData.mAircraftInstance );
    }
    if ( mHangerData.mLockedInstance != null ) {
      GameObject.Destroy( mHangerData.mLockedInstance );
    }
    mHangerData.mAircraftInstance = null;
    mHangerData.mLockedInstance = null;
  }


  /// <summary>
  /// Loads the hangar aircraft and locked-display prefabs for uuid, from Resources at once or from
  /// a bundle asynchronously. It reports through the callback with success. It returns true except
  /// on the bundle path, where it returns whether the airplane asset has already finished.
  /// </summary>
  public bool LoadHangarAircraftAsync( uint uuid, HangarAircraftData.LoadComplete OnLoadComplete ) {

    // don't set up anything for the same uuid request
    if ( mHangerData.mUuid == uuid ) {
      // On a repeat of the same uuid, the new callback is not stored. The callback from the
      // earlier request is called again with true.
      if ( mHangerData.mOnLoadComplete != null ) mHangerData.mOnLoadComplete( true );
      return true;
    }

    // The uuid is recorded before the lookup, so an unknown uuid still counts as the current
    // request. It then returns true without calling back.
    mHangerData.mUuid = uuid;
    mHangerData.mOnLoadComplete = OnLoadComplete;


    AircraftInfo aircraftInfo = mAircraftInfoList.GetItemFromUuid( uuid );
    if ( aircraftInfo == null ) return true;

    // Aircraft shipped in a bundle load both prefabs through the bundle manager, and the callback
    // runs from OnLoadBundleAssetComplete.
    if ( !String.IsNullOrEmpty( aircraftInfo.mBundle ) ) {
      return LoadHangarAircraftFromBundle();
    }

    // Both the aircraft prefab and the locked prefab must load. If either is missing, the callback
    // gets false.
    mHangerData.mAircraftPrefab = Resources.Load( aircraftInfo.mPrefabName ) as GameObject;
    if ( mHangerData.mAircraftPrefab == null ) {
      Debug.LogError( "No aircraft prefab found: " + aircraftInfo.mPrefabName + "\n" );
      if ( mHangerData.mOnLoadComplete != null ) mHangerData.mOnLoadComplete( false );
      return true;
    }

    // The error text names the aircraft prefab even though the locked prefab is the one that
    // failed.
    mHangerData.mLockedPrefab = Resources.Load( aircraftInfo.mPrefabLocked ) as GameObject;
    if ( mHangerData.mLockedPrefab == null ) {
      Debug.LogError( "No locked prefab found: " + aircraftInfo.mPrefabName + "\n" );
      if ( mHangerData.mOnLoadComplete != null ) mHangerData.mOnLoadComplete( false );
      return true;
    }

    if ( mHangerData.mOnLoadComplete != null ) mHangerData.mOnLoadComplete( true );
    return true;
  }

  /// <summary>
  /// Starts loading the mission's first scene asset from its bundle with no completion callback.
  /// The caller polls the returned BundleAsset.
  /// </summary>
  public BundleAsset LoadSceneFromBundleAsync( MissionInfo mi ) {
    return mBundleManager.LoadAssetFromBundle( mi.mBundle, mi.mScene0, mi.mVersion, null );
  }

  /// <summary>
  /// Requests both hangar prefabs from the aircraft's bundle at the same time. Each request reports
  /// to OnLoadBundleAssetComplete, which waits for both.
  /// </summary>
  public bool LoadHangarAircraftFromBundle() {

    AircraftInfo aircraftInfo = mAircraftInfoList.GetItemFromUuid( mHangerData.mUuid );
    if ( aircraftInfo == null )
      return true;
    mHangerData.mAirplaneBundleAsset = mBundleManager.LoadAssetFromBundle(
      aircraftInfo.mBundle, aircraftInfo.mPrefabName, aircraftInfo.mVersion, OnLoadBundleAssetComplete
      );

    mHangerData.mLockedBundleAsset = mBundleManager.LoadAssetFromBundle(
      aircraftInfo.mBundle, aircraftInfo.mPrefabLocked, aircraftInfo.mVersion, OnLoadBundleAssetComplete
      );

    // Only the airplane asset is checked here. The locked asset may still be loading.
    return mHangerData.mAirplaneBundleAsset.isDone;
  }

  /// <summary>
  /// Creates the hangar aircraft from the loaded prefab at the scene's start point, with engine off
  /// and input disabled, and gives it weapons. It does nothing when the prefab or start point is
  /// missing or an instance already exists.
  /// </summary>
  public void ShowHangarAircraftLoaded() {
    if ( mHangerData.mAircraftPrefab == null ) return;
    AircraftStartPoint startPoint = GameObject.FindObjectOfType<AircraftStartPoint>();
    if ( startPoint == null ) return;

    // An existing instance blocks a new one, so call DestroyHangarAircraft before showing a
    // different aircraft.
    if ( mHangerData.mAircraftInstance != null ) return;

    mHangerData.mAircraftInstance = Instantiate( mHangerData.mAircraftPrefab ) as GameObject;
    if ( mHangerData.mAircraftInstance == null ) {
      Debug.LogError( "Could not instantiate object: " + mHangerData.mAircraftPrefab + "\n" );
      return;
    }

    mHangarAircraft = mHangerData.mAircraftInstance.GetComponent<AircraftBase>();
    if ( mHangarAircraft == null ) {
      Debug.LogError( "Gameobject is not an AircraftBase: " + mHangerData.mAircraftInstance.name + "\n" );
      return;
    }

    // The start point's state snapshot positions the model. It is then parented under the start
    // point and keeps its world position.
    mHangarAircraft.SetStateSnapshot( startPoint.mState, startPoint.OnGround, startPoint.mUseAircraftCruiseSpeed );
    mHangarAircraft.transform.SetParent( startPoint.transform );
    mHangarAircraft.EnableInput( false );
    mHangarAircraft.EngineOn( false, false );

    // Weapons come from CurAircraftInfo's owned parts, so the hangar shows that aircraft's
    // loadout.
    CreateWeapons( mHangarAircraft );
  }

  /// <summary>
  /// Needs a live locked display created by ShowHangarLocked; it fades out that display's
  /// camouflage net if it has a LockedHelper.
  /// </summary>
  public void FadeHangarLocked() {
    LockedHelper lockedHelper = mHangerData.mLockedInstance.GetComponent<LockedHelper>();
    if ( lockedHelper != null ) {
      lockedHelper.FadeOutCamoNet();
    }
  }

  /// <summary>
  /// Replaces any existing locked display with a new instance under the start point, with the
  /// prefab's local transform kept. It then shows or hides its camouflage net.
  /// </summary>
  public void ShowHangarLocked( bool showCamoNet ) {
    if ( mHangerData.mLockedInstance != null ) {
      GameObject.Destroy( mHangerData.mLockedInstance );
    }

    AircraftStartPoint startPoint = GameObject.FindObjectOfType<AircraftStartPoint>();
    if ( startPoint == null ) return;

    if ( mHangerData.mLockedPrefab != null ) {
      mHangerData.mLockedInstance = GameObject.Instantiate( mHangerData.mLockedPrefab );
      if ( mHangerData.mLockedInstance == null ) {
        Debug.LogError( "Could not instantiate object: " + mHangerData.mLockedPrefab + "\n" );
        return;
      }
      // worldPositionStays is false, so the prefab's own offsets are applied relative to the start
      // point.
      mHangerData.mLockedInstance.transform.SetParent( startPoint.transform, false );
    }

    // When no locked prefab is loaded, this reads the earlier instance, which was just queued for
    // Destroy.
    LockedHelper lockedHelper = mHangerData.mLockedInstance.GetComponent<LockedHelper>();
    if ( lockedHelper != null ) {
      lockedHelper.ShowCamoNet( showCamoNet );
    }
  }

  /// <summary>
  /// Called once for each of the two bundle assets. It does nothing until both have finished, then
  /// stores both prefabs and calls the request's callback. The success value is the one from
  /// whichever asset finished last.
  /// </summary>
  private void OnLoadBundleAssetComplete( bool success, BundleAsset asset ) {

    // Completions from an earlier hangar request, whose assets were replaced since, are ignored.
    if ( mHangerData.mAirplaneBundleAsset != asset && mHangerData.mLockedBundleAsset != asset ) return;
    // The first of the two assets to finish returns here, and the second one carries on.
    if ( !mHangerData.mAirplaneBundleAsset.isDone ) return;
    if ( !mHangerData.mLockedBundleAsset.isDone ) return;

    mHangerData.mAircraftPrefab = mHangerData.mAirplaneBundleAsset.unityObject as GameObject;
    mHangerData.mLockedPrefab = mHangerData.mLockedBundleAsset.unityObject as GameObject;

    if ( mHangerData.mOnLoadComplete != null ) mHangerData.mOnLoadComplete( success );
  }

  /// <summary>
  /// Coroutine that removes any aircraft in the scene, waits for the bundle to be ready, loads
  /// prefabName from it asynchronously, and places the result at the start point with input
  /// disabled. Each step that fails logs an error and stops.
  /// </summary>
  private IEnumerator LoadAircraft( Bundle bundle, string prefabName ) {

    // Destroy any aircraft in the scene because if a previous instance
    // was spawned from resources, it will not show up be in the bundle unity object
    AircraftBase playerAircraft = FindObjectOfType<AircraftBase>();
    if ( playerAircraft != null ) {
      GameObject.Destroy( playerAircraft.gameObject );
    }

    // The bundle state is checked every 0.1 seconds for as long as it is downloading or loading.
    while ( bundle.GetState() == Bundle.BundleState.BS_DOWNLOADING ||
    bundle.GetState() == Bundle.BundleState.BS_LOADING ) {
      yield return new WaitForSeconds( 0.1f );
    }

    // Anything other than ready after the wait counts as a failure, for example a failed download.
    if ( bundle.GetState() != Bundle.BundleState.BS_READY ) {
      Debug.LogError( "Could not load bundle: " + bundle.GetBundleName() + "\n" );
      yield break;
    }

    AircraftStartPoint startPoint = GameObject.FindObjectOfType<AircraftStartPoint>();
    if ( startPoint == null ) yield break;

    BundleAsset bundleAsset = new BundleAsset( bundle.GetBundleName(), prefabName, bundle.GetVersion() );
    // The asset load runs as its own coroutine, and this one checks isDone every 0.1 seconds until
    // it finishes.
    StartCoroutine( bundle.LoadAssetAsync( bundleAsset ) );
    while ( !bundleAsset.isDone ) {
      yield return new WaitForSeconds( 0.1f );
    }

    GameObject prefab = bundleAsset.unityObject as GameObject;
    if ( prefab == null ) {
      Debug.LogError( "No aircraft prefab found: " + prefabName + "\n" );
      yield break;
    }

    GameObject newObject = GameObject.Instantiate( prefab ) as GameObject;
    if ( newObject == null ) {
      Debug.LogError( "Could not instantiate object: " + prefab + "\n" );
      yield break;
    }

    newObject.transform.SetParent( startPoint.transform );

    playerAircraft = newObject.GetComponent<AircraftBase>();
    if ( playerAircraft == null ) {
      Debug.LogError( "Gameobject is not an AircraftBase: " + newObject.name + "\n" );
      yield break;
    }

    playerAircraft.SetStateSnapshot( startPoint.mState, startPoint.OnGround, startPoint.mUseAircraftCruiseSpeed );
    playerAircraft.EnableInput( false );
  }

  /// <summary>
  /// Sends the whole profile as JSON together with its version, which SaveProfile increments before
  /// each push.
  /// </summary>
  public void PushProfile() {
    mGameServices.PushSaveDataAsync( mProfile.ToJsonString(), mProfile.mVersion );
  }

  public void IncSilver( int amt ) {
    this.Profile.IncSilver( amt );
  }

  public void IncDrops( int amt ) {
    this.Profile.IncDrops( amt );
  }

  /// <summary>
  /// Adds gold and reports it to game services as bought gold. This includes gold awarded through
  /// UnlockItems.
  /// </summary>
  public void IncGold( int amt ) {
    this.Profile.IncGold( amt );
    mGameServices.StoreBuyGold( amt );

  }

  public float GetTimeScale() {
    return mTimeScale;
  }
  /// <summary>
  /// Sets the game time scale on the shared EvTime clock and on the player aircraft, if there is
  /// one. A value of 0 freezes game time, and PauseWorld uses that.
  /// </summary>
  public void SetTimeScale( float t ) {
    mTimeScale = t;
    EvTime.timeScaleGame = mTimeScale;
    if ( this.PlayerAircraft != null ) {
      this.PlayerAircraft.SetTimeScale( mTimeScale );
    }
  }

  /// <summary>
  /// Holds the world group from the most recent LoadMissionWorldAsync or LoadHangarWorldAsync, so
  /// the next load can unload its scenes first.
  /// </summary>
  WorldGroup mCurrentWorldGroup;
  /// <summary>
  /// Replaces all worlds with the hangar scene, its environment and, if HD scenery is on, HangarHD.
  /// They load without waiting as the "HangarWorld" group.
  /// </summary>
  public void LoadHangarWorldAsync() {
    WorldManager.Instance.DestroyAllWorlds();
    if ( mCurrentWorldGroup != null )
      mCurrentWorldGroup.UnloadScenes();
    WorldManager.Instance.AddSceneToLoad( "Hangar" );
    WorldManager.Instance.AddSceneToLoad( "EnvHangarDayClear" );
    // SetHDSceneryState can add or remove HangarHD later without reloading the hangar.
    if ( mProfile.mHDSceneryEnabled ) {
      WorldManager.Instance.AddSceneToLoad( "HangarHD" );
    }

    Resources.UnloadUnusedAssets();
    mCurrentWorldGroup = WorldManager.Instance.LoadWorldsAsync( "HangarWorld" );
  }

  /// <summary>
  /// Adds every database item flagged as owned to the profile, so free starter items are always
  /// present.
  /// </summary>
  public void GivePlayerOwnedItems() {
    for ( int idx = 0 ; idx < mPurchaseableInfoList.GetNumItems() ; idx++ ) {
      PurchasablesInfo item = mPurchaseableInfoList.GetItem( idx );
      if ( item.mOwned ) {
        mProfile.AddPurchasable( item.mUUID );
      }
    }
  }


  ////////////////////////////////////////////////////////////////////////
  // Camera Director Stuff
  //

  public enum PlayerCamMode {
    NONE,
    FOLLOW,
    GUNS,
    ROCKETS,
    CAMERA,
    BOMBS,
    BOMB_HIT,
    CONTEXT
  }

  /// <summary>
  /// Starts negative, which means no transition is running.
  /// </summary>
  private float mCamTransitionTimer = -1;			// Camera transition timer

  private PlayerCamMode mModeCur;		// Current camera mode
  private PlayerCamMode mModeNew;		// New camera mode
  /// <summary>
  /// Set but not read by the camera director.
  /// </summary>
  private PlayerCamMode mModeTemp;		// Temporary camera mode so we know it changed

  private bool mPlayerCameraEnabled;		// If we should manage the camera or not
  /// <summary>
  /// When this counts below zero, gun or rocket views and slow motion end and the camera returns to
  /// follow. Weapons that need their own view set it to 0.
  /// </summary>
  private float mCamLockTimer;			// Timer that checks how long we should hold the cam at gun/rocket view

  /// <summary>
  /// Tracks whether the dive-bomb camera offset is active, so it is applied and removed only once
  /// each time the pitch crosses 20 degrees.
  /// </summary>
  private bool mDiveBombing;

  /// <summary>
  /// Turns the camera director on or off. Setting the current mode to NONE makes the next update
  /// switch the camera and skip smoothing.
  /// </summary>
  public void CameraDirectorEnable( bool flag ) {
    mModeCur = PlayerCamMode.NONE;
    mPlayerCameraEnabled = flag;
  }

  /// <summary>
  /// Sets the current mode to NONE and the next mode to FOLLOW, and clears the hold timer. The next
  /// update then jumps straight to the wanted view.
  /// </summary>
  public void PlayerCameraInit() {
    mModeCur = PlayerCamMode.NONE;
    mModeNew = PlayerCamMode.FOLLOW;

    mCamLockTimer = 0.0f;
  }

  /// <summary>
  /// mRequestContextCam points the chase camera at a context target while it is set.
  /// mRequestShowRateUs is a pending rate prompt that NeedShowRateUs checks.
  /// </summary>
  bool mRequestContextCam = false;
  bool mRequestShowRateUs = false;

  /// <summary>
  /// Runs every frame from Update. It works out the wanted camera mode and, only when the mode
  /// changes, activates CamPlayer with the matching sub-mode. While the mode stays the same, it
  /// keeps the context target and dive-bomb framing up to date. The camera is left alone while the
  /// aircraft is crashing.
  /// </summary>
  public void PlayerCameraUpdate() {
    if ( !mPlayerCameraEnabled ) return;

    // The desired mode is computed before the crash check, so the hold timer keeps counting down
    // during a crash.
    mModeNew = PlayerCameraCalcDesiredMode();

    // Any crash state freezes the camera choice, so a crash view set elsewhere is not overridden.
    if ( PlayerAircraft != null ) {
      if ( PlayerAircraft.GetCrashState != AircraftBase.CrashState.NONE ) {
        return;
      }
    }

    // The camera only switches on a change. Otherwise only the continuous adjustments below run.
    if ( mModeNew == mModeCur ) {

      // With no context targets, the camera aims 10 units behind the aircraft's forward direction
      // from its own position.
      if ( mRequestContextCam ) {
        if ( mContextManager.GetTargetCount() > 0 ) {
          mCamPlayer.mTargetPosAbs = mContextManager.GetContextTarget();
        } else {
          mCamPlayer.mTargetPosAbs = mCamPlayer.transform.position + ( -PlayerAircraft.transform.forward ) * 10.0f;
        }
      }
      {
        // In bomb mode, a nose-down pitch above 20 degrees lowers the camera elevation by 25 and
        // raises the Y offset by 400 once. Pulling back to 20 or less restores both once.
        // mParamsAltered tells the camera to apply the change.
        if ( mModeCur == PlayerCamMode.BOMBS ) {
          MFGFlightModel flightModel = PlayerAircraft.gameObject.GetComponent<MFGFlightModel>();
          if ( flightModel != null ) {
            // The mDiveBombing flag makes each change fire only once per crossing, not every
            // frame.
            if ( flightModel.GetPitchInDegrees() > 20.0f && !mDiveBombing ) {
              mDiveBombing = true;
              mCamPlayer.mElevationDelta = -25.0f;
              mCamPlayer.mOffsetYDelta = 400.0f;
              mCamPlayer.mParamsAltered = true;
            } else
            if ( flightModel.GetPitchInDegrees() <= 20.0f && mDiveBombing ) {
              mDiveBombing = false;
              mCamPlayer.mElevationDelta = 0.0f;
              mCamPlayer.mOffsetYDelta = 0.0f;
              mCamPlayer.mParamsAltered = true;
            }
          }
        }
      }
      return;
    }

    // A mode switch always clears any dive-bomb offsets. mDiveBombing itself is not reset here.
    mCamPlayer.mElevationDelta = 0;
    mCamPlayer.mOffsetYDelta = 0;

    // Every mode uses the CamPlayer camera and differs only in the sub-mode. Guns and rockets
    // share the gun view.
    switch ( mModeNew ) {
      case PlayerCamMode.GUNS:
      case PlayerCamMode.ROCKETS: {
          CameraManager.instance.Activate( "CamPlayer", CameraManager.Transition.IMMEDIATE );
          mCamPlayer.SetMode2( CamAircraft.MODE2.GUNS );
        }
        break;

      case PlayerCamMode.CAMERA: {
          CameraManager.instance.Activate( "CamPlayer", CameraManager.Transition.IMMEDIATE );
          mCamPlayer.SetMode2( CamAircraft.MODE2.CAMERA );
        }
        break;

      case PlayerCamMode.BOMBS: {
          CameraManager.instance.Activate( "CamPlayer", CameraManager.Transition.IMMEDIATE );
          // Altitude is checked only at the moment bomb mode starts. An aircraft at 25 AGL or
          // lower keeps the follow view until the mode changes again.
          if ( mPlayerAircraft.Agl > MIN_BOMB_CAM_AGL ) {
            mCamPlayer.SetMode2( CamAircraft.MODE2.BOMB );
          } else {
            mCamPlayer.SetMode2( CamAircraft.MODE2.FOLLOW );
          }
        }
        break;

      case PlayerCamMode.CONTEXT: {
          CameraManager.instance.Activate( "CamPlayer", CameraManager.Transition.IMMEDIATE );
          mCamPlayer.SetMode2( CamAircraft.MODE2.CONTEXT );
        }
        break;

      default: {
          CameraManager.instance.Activate( "CamPlayer", CameraManager.Transition.IMMEDIATE );
          mCamPlayer.SetMode2( CamAircraft.MODE2.FOLLOW );
        }
        break;
    }

    // Coming from NONE (start of mission or director enabled), the camera snaps straight to
    // position without easing.
    if ( mModeCur == PlayerCamMode.NONE ) {
      mCamPlayer.SkipSmoothing();
    }

    mModeCur = mModeNew;
  }

  /// <summary>
  /// Picks the camera mode from the active weapon. Camera, torpedo, depth charge and bomb weapons
  /// always get their own view. Guns and rockets give their view only while firing and then hold it
  /// for 1.5 s or 3 s. After that the follow view returns and any slow motion between 0 and 1 is
  /// reset to 1.
  /// </summary>
  public PlayerCamMode PlayerCameraCalcDesiredMode() {

    if ( PlayerAircraft == null ) return PlayerCamMode.NONE;

    AircraftWeaponSystem weaponSystem = PlayerAircraft.GetWeaponSystem();
    if ( weaponSystem == null ) {
      return PlayerCamMode.FOLLOW;
    }

    // The hold timer goes down by game time, so it pauses while the time scale is 0.
    mCamLockTimer -= EvTime.deltaGameTime;

    WeaponPackage curPackage = weaponSystem.GetActiveWeaponPackage();
    if ( curPackage == null ) {
      return PlayerCamMode.FOLLOW;
    }

    // These categories clear the hold, so switching from them to guns or rockets without firing
    // goes straight to follow.
    if ( curPackage.mCategory == PurchasablesInfo.CATEGORIES.CAMERA ) {
      mCamLockTimer = 0.0f;
      return PlayerCamMode.CAMERA;
    }

    if ( curPackage.mCategory == PurchasablesInfo.CATEGORIES.TORPEDOS ) {
      mCamLockTimer = 0.0f;
      return PlayerCamMode.BOMBS;
    }
    if ( curPackage.mCategory == PurchasablesInfo.CATEGORIES.DEPTHCHARGES ) {
      mCamLockTimer = 0.0f;
      return PlayerCamMode.BOMBS;
    }

    // The hold is reset every frame the guns fire. Example: firing stops with the timer at 1.5,
    // and at normal speed the gun view stays for about 1.5 s more.
    if ( curPackage.mCategory == PurchasablesInfo.CATEGORIES.GUNS && weaponSystem.GetActiveWeaponPackage().IsFiring() ) {
      mCamLockTimer = 1.5f;
      return PlayerCamMode.GUNS;
    }

    // Rockets hold the view twice as long as guns: 3 s after the last firing frame.
    if ( curPackage.mCategory == PurchasablesInfo.CATEGORIES.ROCKETS && weaponSystem.GetActiveWeaponPackage().IsFiring() ) {
      mCamLockTimer = 3.0f;
      return PlayerCamMode.ROCKETS;
    }

    if ( curPackage.mCategory == PurchasablesInfo.CATEGORIES.BOMBS ) {
      mCamLockTimer = 0.0f;
      return PlayerCamMode.BOMBS;
    }

    // When the hold has run out, the follow view returns and slow motion ends. A time scale of
    // exactly 0 (paused) is left alone.
    if ( mCamLockTimer < 0.0f ) {
      if ( GetTimeScale() < 1.0f && GetTimeScale() > 0.0f ) {
        SetTimeScale( 1.0f );
      }
      return PlayerCamMode.FOLLOW;
    }

    // While a hold is running, the current mode is kept, for example the gun view just after
    // firing stops.
    return mModeCur;
  }
  ////////////////////////////////////////////////////////////////////////

  public void UnlockAllItems() {
    // Every non-consumable item is added with no cost and no award, then every star is granted.
    foreach ( var item in mPurchaseableInfoList.mItems ) {
      if ( !item.mConsumable ) {
        this.Profile.AddPurchasable( item.mUUID );
      }
    }
    mProfile.GiveAllStars();
  }

  /// <summary>
  /// Goes through missions in list order and gives star 0 to the first unlock target that lacks it,
  /// then stops. Each call therefore opens at most one mission.
  /// </summary>
  public void UnlockNextMissions() {
    MissionInfo mi;
    for ( int i = 0 ; i < mMissionInfoList.GetNumItems() ; i++ ) {
      mi = mMissionInfoList.GetItem( i );
      // A mission unlocks another only if its mUnlockableUuid is longer than one character.
      if ( mi.mUnlockableUuid != null && mi.mUnlockableUuid.Length > 1 ) {
        MissionInfo checkMission = mMissionInfoList.FindMissionInfoByUuid( mi.mUnlockableUuid );

        // Star 0 on the target mission is what counts as unlocked here.
        if ( !this.Profile.HasStar( checkMission.mRegion, checkMission.mSeq, 0 ) ) {
          this.Profile.AwardStar( checkMission.mRegion, checkMission.mSeq, 0 );
          return;
        }
      }
    }

  }

  /// <summary>
  /// Gives the first missing star (index 0 to 4) on the first unlock target, in list order, that
  /// lacks one. At most one star is given per call.
  /// </summary>
  public void UnlockNextStar() {
    MissionInfo mi;
    for ( int i = 0 ; i < mMissionInfoList.GetNumItems() ; i++ ) {
      mi = mMissionInfoList.GetItem( i );
      if ( mi.mUnlockableUuid != null && mi.mUnlockableUuid.Length > 1 ) {
        MissionInfo checkMission = mMissionInfoList.FindMissionInfoByUuid( mi.mUnlockableUuid );
        for ( int idx = 0 ; idx < 5 ; idx++ ) {
          if ( !this.Profile.HasStar( checkMission.mRegion, checkMission.mSeq, idx ) ) {
            this.Profile.AwardStar( checkMission.mRegion, checkMission.mSeq, idx );
            return;
          }
        }
      }
    }
  }

  /// <summary>
  /// Gives stars 0 to 3 on every normal, gold and special mission. These are the four per mission
  /// that GetTotalStarsAvail counts.
  /// </summary>
  public void UnlockAllStars() {
    MissionInfo mi;
    for ( int i = 0 ; i < mMissionInfoList.GetNumItems() ; i++ ) {
      mi = mMissionInfoList.GetItem( i );
      if ( mi.mType == MissionInfo.MissionType.NORMAL ||
      mi.mType == MissionInfo.MissionType.GOLD ||
      mi.mType == MissionInfo.MissionType.SPECIAL ) {
        for ( int idx = 0 ; idx < 4 ; idx++ ) {
          if ( !this.Profile.HasStar( mi.mRegion, mi.mSeq, idx ) ) {
            this.Profile.AwardStar( mi.mRegion, mi.mSeq, idx );
          }
        }
      }
    }
  }

  /// <summary>
  /// Unlocks an item given as a decimal uuid string. A string that does not parse returns without
  /// saving. An unknown uuid still saves and sends MsgProfileChanged.
  /// </summary>
  public void UnlockItemByUuid( string strUuid ) {
    uint uuid = 0;
    if ( !uint.TryParse( strUuid, out uuid ) ) return;

    Debug.Log( "unlocking item: uuid " + uuid );
    PurchasablesInfo itemInfo = mPurchaseableInfoList.FindItemByUuid( uuid );
    if ( itemInfo != null ) {
      Debug.Log( "unlocking item: uuid " + itemInfo.mUUID );
      UnlockItems( itemInfo );
    }

    // The save and notification run once at the end, after any child items were unlocked
    // recursively.
    SaveProfile();
    MsgProfileChanged.Send();
  }

  /// <summary>
  /// The store path: the store product id is looked up, and the item is unlocked the same way as
  /// UnlockItemByUuid.
  /// </summary>
  public void UnlockItemByProductId( String productId ) {
    Debug.Log( "unlocking item: productId " + productId );
    PurchasablesInfo itemInfo = mPurchaseableInfoList.FindItemByProductId( productId );
    if ( itemInfo != null ) {
      Debug.Log( "unlocking item: uuid " + itemInfo.mUUID );
      UnlockItems( itemInfo );
    }

    SaveProfile();
    MsgProfileChanged.Send();
  }

  /// <summary>
  /// Unlocks an item object directly, then saves and notifies. The item must not be null.
  /// </summary>
  public void UnlockItem( PurchasablesInfo itemInfo ) {
    UnlockItems( itemInfo );
    SaveProfile();

    MsgProfileChanged.Send();
  }

  /// <summary>
  /// Child entries below 1000 are read as category numbers, not as item uuids.
  /// </summary>
  private const uint NO_CAT_1_REQ_CAT = 1000;  // UUIDs below this will be intepreted as their corresponding category
  /// <summary>
  /// Gives the item's gold, silver and drop awards if it is not owned yet. It then unlocks each
  /// child listed in mChildUuids and finally records the item as owned unless it is consumable.
  /// Consumables are never recorded, so their awards are given on every unlock.
  /// </summary>
  private void UnlockItems( PurchasablesInfo itemInfo ) {
    Debug.Log( "unlocking item: " + itemInfo.mUUID );
    // Ownership is checked before anything is added, so unlocking a non-consumable a second time
    // gives no second award.
    if ( !mProfile.HasPurchasable( itemInfo.mUUID ) ) {
      IncGold( itemInfo.mAwardGold );
      IncSilver( itemInfo.mAwardSilver );
      IncDrops( itemInfo.mAwardDrops );
    }

    // mChildUuids is a comma-separated list. Entries that are not unsigned integers are skipped.
    // Example: "5,2000" unlocks every item in category 5, then the item with uuid 2000.
    string childUuids = itemInfo.mChildUuids;
    if ( childUuids != null ) {
      string[] uuids = childUuids.Split( new char[] { ',' } );
      foreach ( var eachUuid in uuids ) {
        uint eachUuid2 = 0;
        if ( uint.TryParse( eachUuid, out eachUuid2 ) ) {
          // A category entry unlocks every item in that category, skipping the parent itself so it
          // does not call itself directly.
          if ( eachUuid2 < NO_CAT_1_REQ_CAT ) {
            PurchasablesInfo[] eachItems = mPurchaseableInfoList.FindItemsByCat( (int)eachUuid2 );
            foreach ( var eachItem in eachItems ) {
              // Skipping the parent stops an item that lists its own category from recursing into
              // itself.
              if ( eachItem == itemInfo ) continue;
              UnlockItems( eachItem );
            }
          } else {
            // A uuid entry is unlocked recursively, so its own children are unlocked too.
            PurchasablesInfo eachInfo = mPurchaseableInfoList.FindItemByUuid( eachUuid2 );
            UnlockItems( eachInfo );
          }
        }
      }
    }

    // The parent is recorded after its children.
    if ( !itemInfo.mConsumable ) {
      this.Profile.AddPurchasable( itemInfo.mUUID );
    }
  }

  /// <summary>
  /// Stops FbLoginAndShare from starting another coroutine while one is running.
  /// </summary>
  private bool mFbIsPosting = false;

  /// <summary>
  /// Starts the login-and-share coroutine unless one is already running.
  /// </summary>
  public void FbLoginAndShare() {
    if ( mFbIsPosting ) return;
    StartCoroutine( CoFbLoginAndShare() );
  }

  /// <summary>
  /// Coroutine that starts a login and waits for it, then asks for the player's name if missing and
  /// waits for that. Each wait is checked once a second and gives up after about 10 s. The posting
  /// flag is cleared at the end.
  /// </summary>
  private IEnumerator CoFbLoginAndShare() {

    this.mFbIsPosting = true;

    // Each wait allows at most 10 one-second checks, whether or not the step succeeds.
    int abortCount = 10;

    mGameServices.FbLoginAsync();
    Debug.Log( "facebook: Logging in" );
    // Timing out does not stop the coroutine. It goes on to the name step either way.
    while ( !mGameServices.FbIsLoggedIn() ) {
      abortCount--;
      yield return new WaitForSeconds( 1.0f );
      if ( abortCount <= 0 ) break;
    }
    Debug.Log ( "facebook: res + " + mGameServices.FbIsLoggedIn () );

    Debug.Log ( "facebook: getting name" );
    // The name request is skipped if game services already has a name.
    if ( !mGameServices.FbHasName () ) {
      mGameServices.FbGetNameAsync ();
      abortCount = 10;
      while ( !mGameServices.FbHasName() ) {
        abortCount--;
        yield return new WaitForSeconds( 1.0f );
        if ( abortCount <= 0 ) break;
      }
    }
    Debug.Log ( "facebook: res + " + mGameServices.FbHasName () );

    Debug.Log ( "trying to share: post (" + abortCount + ")" );


    // The flag is cleared before the final yield, so FbLoginAndShare can start a new run as soon
    // as this point is reached.
    this.mFbIsPosting = false;

    yield return null;
  }

  /// <summary>
  /// Holds the time scale from before PauseWorld, so ResumeWorld can restore it.
  /// </summary>
  private float mSavedTimeScale = 0;

  /// <summary>
  /// Stops physics on the player aircraft and freezes game time, keeping the old scale for
  /// ResumeWorld. A player aircraft must exist.
  /// </summary>
  public void PauseWorld() {
    mPlayerAircraft.DisablePhysics();
    mSavedTimeScale = mTimeScale;
    SetTimeScale( 0f );
  }

  /// <summary>
  /// Restores physics and the saved time scale. Clearing the hold timer makes the camera director
  /// go back to follow on the next frame unless a weapon needs its own view.
  /// </summary>
  public void ResumeWorld() {
    mPlayerAircraft.EnablePhysics();
    SetTimeScale( mSavedTimeScale );
    // With the timer at 0, the next decrement takes it below 0 at once, so any held gun or rocket
    // view ends.
    mCamLockTimer = 0;
  }

  public void NullPlayerAircraft() {
    mPlayerAircraft = null;
  }

  public void EnableTouchOrbit( bool flag ) {
    CamPreviewOrbitTestInput cfp = FindObjectOfType<CamPreviewOrbitTestInput>();
    if ( cfp == null ) return;
    cfp.enabled = flag;
  }

  public int GetScramblePoints() {
    return mStat.mScramblePoints;
  }

  public string[] mScrambleEnvironments = { "Env01-1", "Env01-2", "Env01-3", "Env01-4", "Env01-5" };
  /// <summary>
  /// Range with ints leaves out the upper bound, so any of the listed environment names can come
  /// back with equal chance.
  /// </summary>
  public string GetRandomScrambleEnv() {
    return mScrambleEnvironments[UnityEngine.Random.Range( 0, mScrambleEnvironments.Length )];
  }

  /// <summary>
  /// Scales a value by the current rank's multiplier and rounds up. Example: 10 with a multiplier
  /// of 1.25 is 12.5, which becomes 13.
  /// </summary>
  public int CalcMultipliedValue( float v ) {
    return Mathf.CeilToInt( v * GetRankInfo( this.Profile.CalcTotalStars() ).mMultiplier );
  }

  /// <summary>
  /// Reports a failed mission with the reason code, mission time, currency balances, the five star
  /// flags and total stars. The profile is not changed.
  /// </summary>
  public void StoreMissionFail( int reasonId ) {
    mGameServices.StoreFailedMission( CurMissionInfo.mRegion, CurMissionInfo.mSeq, mStat.mTimeInMission, mProfile.GetSilver(), mProfile.GetGold(),
      mStat.mMissionStars[0], mStat.mMissionStars[1], mStat.mMissionStars[2], mStat.mMissionStars[3], mStat.mMissionStars[4], mProfile.CalcTotalStars(), reasonId );
  }

  /// <summary>
  /// Finds the supply plane object by name and turns on each of its direct children named
  /// "CrateEjector". The plane must be in the scene.
  /// </summary>
  public void LaunchHangarCrates() {
    GameObject c47 = GameObject.Find( "C-47 Skytrain" );
    for ( int i = 0 ; i < c47.transform.childCount ; ++i ) {
      var tk = c47.transform.GetChild( i );
      if ( tk.name == "CrateEjector" ) {
        tk.gameObject.SetActive( true );
      }
    }
  }

  /// <summary>
  /// Returns null when no MissionBase is loaded; otherwise that mission's own random start point.
  /// </summary>
  public AircraftStartPoint GetRandomStartPoint() {

    MissionBase mb = GameObject.FindObjectOfType<MissionBase>();
    if ( mb == null ) {
      return null;
    }

    return mb.GetRandomStartPoint();
  }

  public void CleanupMissionObjects() {
    // Every HUD indicator spawned from the pool goes back to it, for example when leaving a
    // mission.
    mHudIndicatorPool.DespawnAll();
  }

  /// <summary>
  /// SystemInfo.systemMemorySize is in megabytes, so only devices with more than 700 MB count.
  /// CheckForAds uses this.
  /// </summary>
  public bool HighMemoryDevice() {
    if ( SystemInfo.systemMemorySize > 700 ) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Loads or unloads HangarHD now, as LoadHangarWorldAsync would have. Only the hangar world is
  /// changed; outside the hangar nothing is loaded.
  /// </summary>
  public void SetHDSceneryState( bool flag ) {
    // HangarHD is removed only if it is loaded. It is loaded only if missing and the base "Hangar"
    // sub-world is present, so nothing loads outside the hangar.
    GameObject hdWorld = WorldManager.Instance.FindSubWorld( "HangarWorld", "HangarHD" );
    if ( !flag && hdWorld != null ) {
      GameObject.Destroy( hdWorld );
    } else if ( flag && hdWorld == null && WorldManager.Instance.FindSubWorld( "HangarWorld", "Hangar" ) != null ) {
      WorldManager.Instance.AddSceneToLoad( "HangarHD" );
      WorldManager.Instance.LoadWorldsAsync( "HangarWorld" );
    }
  }

  /// <summary>
  /// Turns every active object tagged "Cloud" on or off. Objects that are already inactive are not
  /// found by FindGameObjectsWithTag, so turning clouds back on only works on objects found while
  /// they were active.
  /// </summary>
  public void SetCloudState( bool flag ) {
    GameObject[] clouds = GameObject.FindGameObjectsWithTag( "Cloud" );
    if ( clouds == null || clouds.Length == 0 ) return;
    foreach ( GameObject cloud in clouds ) {
      cloud.SetActive( flag );
    }
  }

  public void EnablePlayerInput( bool flag ) {
    // putting this here prevents calibration being recalced
    // while SetState and EnableInput are running asynchronously inside MissionBase
    if ( flag ) {
      RecalibrateAccelerometer();
    }
    // A player aircraft must exist when this is called.
    mPlayerAircraft.EnableInput( flag );
  }

  public void EnableInterActions() {
    mInterActManager.EnableInterActions();
  }

  public void DisableInterActions() {
    mInterActManager.DisableInterActions();
  }


  public void CancelBombHitCamMode() {
  }

  /// <summary>
  /// Makes the chase camera aim at an absolute point, which PlayerCameraUpdate refreshes each frame
  /// from the context manager while the mode stays the same.
  /// </summary>
  public void ActivateContextCamera() {
    mRequestContextCam = true;

    mCamPlayer.mTargetAbs = true;
  }

  /// <summary>
  /// Goes back to normal chase aiming and keeps the collected context targets for later.
  /// </summary>
  public void DeactivateContextCamera() {
    mRequestContextCam = false;

    mCamPlayer.mTargetAbs = false;
  }

  /// <summary>
  /// Like DeactivateContextCamera, but also throws away all collected context targets.
  /// </summary>
  public void ClearContextCamera() {
    mRequestContextCam = false;

    mCamPlayer.mTargetAbs = false;
    mContextManager.ClearTargets();
  }

  /// <summary>
  /// Marks a rate prompt as wanted. It shows only while the profile still allows it.
  /// </summary>
  public void RequestShowRateUs( bool flag = true ) {
    mRequestShowRateUs = flag;
  }

  /// <summary>
  /// The profile flag wins, so after the player accepts or declines, no request can bring the
  /// prompt back.
  /// </summary>
  public bool NeedShowRateUs() {
    if ( !this.Profile.mCanShowRateUs ) return false;
    return mRequestShowRateUs;
  }

  /// <summary>
  /// Stores a sync status code for other code to read through GetLastSyncCode. This class does not
  /// interpret it.
  /// </summary>
  public void SetLastSyncCode( int code ) {
    mLastSyncCode = code;
  }

  public int GetLastSyncCode() {
    return mLastSyncCode;
  }

  int mLastSyncCode = 0;

  /// <summary>
  /// When an enemy aircraft is destroyed, its position is sent as a new context point for the
  /// context camera. Messages with missing data, target or Classify component are ignored.
  /// </summary>
  public void HandleTargetDestroyed( IMessage msg ) {
    if ( msg == null ) return;
    MsgTargetDestroyed data = (MsgTargetDestroyed)msg.Data;
    if ( data == null ) return;
    if ( data.mTarget == null ) return;
    Classify c = data.mTarget.GetComponent<Classify>();
    if ( c == null ) return;
    // The test uses the combined ENEMY and AIRCRAFT flags. Targets that fail Classify.Is for that
    // mask create no context.
    if ( !c.Is( Classify.C.ENEMY | Classify.C.AIRCRAFT ) ) return;
    MsgNewContext.Send( data.mTarget, Vector3.zero, 0.0f );
  }

  /// <summary>
  /// After an ad is watched, no more ads are offered until the next PrepMission.
  /// </summary>
  public void OnWatchedAd() {
    mHasStartedMissionForAd = false;
  }
}
