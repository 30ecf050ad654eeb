using UnityEngine;

/// <summary>The game started to the main menu, then a mission laid out as a scene would: ground
/// (Terrain layer) and a mission script with one start point; PrepMission spawns the player.</summary>
public abstract class FlightTest : EngineTest
{
    protected GameLogic mGame;

    /// <summary>Spawns the current aircraft at the start point with the extra parts owned; input on.</summary>
    protected MFGFlightModel Spawn(Vector3 at, Quaternion rotation, bool physics, params uint[] owned)
    {
        StartGame();
        mGame = Object.FindObjectOfType<GameLogic>();
        foreach (uint uuid in owned) mGame.Profile.AddPurchasable(uuid);
        AircraftStartPoint start;
        using (EngineHost.Building())
        {
            var ground = new GameObject("Ground") { layer = 8 };
            ground.AddComponent<BoxCollider>().size = new Vector3(20000f, 10f, 20000f);
            ground.transform.position = new Vector3(0f, -5f, 0f);
            start = new GameObject("AircraftStartPoint").AddComponent<AircraftStartPoint>();
            start.transform.SetPositionAndRotation(at, rotation);
            start.mEnablePhysics = physics;
            new GameObject("Mission").AddComponent<MissionBase>().mStartPoints = new[] { start };
        }
        mGame.CurMissionInfo = MissionInfoList.CreateFromResource("Databases/Missions").GetItem(0);
        mGame.PrepMission();
        mGame.EnablePlayerInput(true);
        return (MFGFlightModel)mGame.PlayerAircraft;
    }

    /// <summary>A target as a mission scene holds one: box collider, health, TargetBase told of damage.</summary>
    protected static DamageTaker Target(Vector3 at, float hitPoints)
    {
        using (EngineHost.Building())
        {
            var go = new GameObject("Target");
            go.transform.position = at;
            go.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 10f);
            go.AddComponent<Classify>().mCats = Classify.C.ENEMY | Classify.C.LAND;
            var damage = go.AddComponent<DamageTaker>();
            damage.mHitPoints = hitPoints;
            damage.mOnDamage3Event.AddListener(go.AddComponent<TargetBase>().OnDamage);
            return damage;
        }
    }
}
