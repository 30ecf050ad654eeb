// The player's stand-ins for the game's prefabs: the aircraft, weapon loadouts and projectiles
// that the databases name, registered under their Resources paths. No art.
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public static class Prefabs
{
    /// <summary>Loadout prefabs by purchasable category (PurchasablesInfo.CATEGORIES).</summary>
    static readonly Dictionary<int, System.Type> gWeapons = new Dictionary<int, System.Type>
    {
        { (int)PurchasablesInfo.CATEGORIES.GUNS, typeof(AircraftWeaponGun) },
        { (int)PurchasablesInfo.CATEGORIES.BOMBS, typeof(AircraftWeaponBomb) },
        { (int)PurchasablesInfo.CATEGORIES.ROCKETS, typeof(AircraftWeaponRocketPod) },
        { (int)PurchasablesInfo.CATEGORIES.TORPEDOS, typeof(AircraftWeaponTorpedo) },
        { (int)PurchasablesInfo.CATEGORIES.DEPTHCHARGES, typeof(AircraftWeaponBomb) },
    };

    public static void Register()
    {
        using (EngineHost.Building())
        {
            foreach (JsonData row in Database("Aircraft"))
            {
                Resources.Register((string)row["prefabname"], Aircraft((string)row["prefabname"]));
                string locked = (string)row["prefablocked"];
                if (Resources.Load<GameObject>(locked) == null)
                {
                    GameObject net = EngineHost.NewPrefab("Locked");
                    net.AddComponent<LockedHelper>();
                    Wiring.WireTree(net);
                    Resources.Register(locked, net);
                }
            }
            foreach (JsonData row in Database("Purchasable"))
            {
                string res = (string)row["resource"];
                if (res.StartsWith("Aircraft/") && gWeapons.TryGetValue((int)row["cat"], out System.Type weapon))
                    Resources.Register(res, Loadout(Path.GetFileName(res), weapon));
            }
            Resources.Register("DropLoadout", Loadout("DropLoadout", typeof(AircraftWeaponDrop)));
            Resources.Register("CameraLoadout", Loadout("CameraLoadout", typeof(AircraftWeaponCam)));
        }
    }

    static JsonData Database(string name) =>
        JsonMapper.ToObject(Resources.Load<TextAsset>("Databases/" + name).text);

    static GameObject Aircraft(string path)
    {
        GameObject go = EngineHost.NewPrefab(Path.GetFileName(path));
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>().size = new Vector3(10f, 3f, 8f);
        go.AddComponent<Classify>();
        go.AddComponent<DamageTaker>();
        go.AddComponent<CamValues>();
        go.AddComponent<AircraftWeaponSystem>();
        go.AddComponent<MFGFlightModel>();
        Wiring.WireTree(go);
        return go;
    }

    /// <summary>A weapon package with one weapon of the type, wired to its projectile prefab.</summary>
    public static GameObject Loadout(string name, System.Type weapon)
    {
        GameObject go = EngineHost.NewPrefab(name);
        go.AddComponent<WeaponPackage>();
        Wiring.Child(go.transform, weapon.Name, weapon);
        Wiring.WireTree(go);
        return go;
    }
}
