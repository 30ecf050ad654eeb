// The player's stand-ins for the game's prefabs: the aircraft, weapon loadouts and projectiles
// that the databases name, registered under their Resources paths, GameLogic's empty gun, and what
// a prefab sets up per component type (Wiring layouts). Plain objects and the values a prefab
// holds; no art.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Cat = PurchasablesInfo.CATEGORIES;

public static class Prefabs
{
    /// <summary>GameLogic's empty-gun loadout: a gun package without guns.</summary>
    public static GameObject EmptyGun { get; private set; }

    /// <summary>The bullet that guns and AAA guns fire (through the "ProjectileBullet" pool).</summary>
    public static ProjectileBullet Bullet { get; private set; }

    static ProjectileBase gBomb, gDepthCharge, gTorpedo, gRocket;
    static ProjectileSupplyDrop gCrate;

    // Where a loadout's weapons sit on the aircraft.
    static readonly Vector3[] gWings = { new Vector3(-2.5f, -2f, 0.5f), new Vector3(2.5f, -2f, 0.5f) };
    static readonly Vector3[] gBelly = { new Vector3(0f, -2f, 0f) };

    public static void Register()
    {
        Layouts();
        using (EngineHost.Building())
        {
            Bullet = Projectiles();
            foreach (JsonData row in Database("Aircraft"))
            {
                string path = (string)row["prefabname"];
                Resources.Register(path, Aircraft(Path.GetFileName(path), (string)row["name"]));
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
                if (res.StartsWith("Aircraft/"))
                    Resources.Register(res, Loadout(Path.GetFileName(res), (Cat)(int)row["cat"]));
            }
            Resources.Register("DropLoadout", Loadout("DropLoadout", Cat.DROPS));
            Resources.Register("CameraLoadout", Loadout("CameraLoadout", Cat.CAMERA));
            EmptyGun = Loadout("EmptyGun", Cat.GUNS, new Vector3[0]);
        }
    }

    static JsonData Database(string name) =>
        JsonMapper.ToObject(Resources.Load<TextAsset>("Databases/" + name).text);

    /// <summary>What a prefab holds per component type, wherever the component is laid out.</summary>
    static void Layouts()
    {
        // Set by the game when it fires, spawns or scores; a prefab leaves them empty.
        Wiring.Empty<Classify>("mPlayerStat");
        Wiring.Empty<DamageDoer>("mClassify", "mOwner", "mProjectile");
        Wiring.Empty<ProjectileBase>("mOwner");
        Wiring.Empty<BulletTrail2>("mHeadObj", "mTailObj");
        Wiring.Empty<AAAGun1>("mTargetObject");
        Wiring.Empty<AIController>("startPoint");

        // Contrails: the controller scrolls and fades the trails below it.
        Wiring.Layout<TrailController>(t =>
        {
            if (t.GetComponentInChildren<TrailRenderer>(true) != null) return;
            Wiring.Child(t.transform, "TrailLeft", typeof(TrailRenderer)).transform.localPosition = new Vector3(-5f, 0f, 0f);
            Wiring.Child(t.transform, "TrailRight", typeof(TrailRenderer)).transform.localPosition = new Vector3(5f, 0f, 0f);
            t.mUScrollSpeed = 0.5f;
        });
        Wiring.Layout<EngineSim>(e =>
        {
            if (e.mRpmMax <= e.mRpmIdle) { e.mRpmIdle = 600f; e.mRpmMax = 2200f; e.mRpmDivisor = 10f; e.mThrustMax = 25000f; e.mMaxAlt = 5000f; }
            e.mPropellerModel ??= Propeller(e.transform);
            e.mPropellerBlur ??= e.mPropellerModel.Find("PropellerBlur");
            if (e.mPropellerBlurTextures.Length == 0) e.mPropellerBlurTextures = BlurTextures();
            e.mSndIdle ??= Sound(e.transform, "EngineIdle");
            e.mSndRun ??= Sound(e.transform, "EngineRun");
        });
        Wiring.Layout<AircraftPropSpinner>(p =>
        {
            Transform model = Propeller(p.transform);
            Set(p, "mPropellerModel", model);
            Set(p, "mPropellerBlur", model.Find("PropellerBlur"));
            Set(p, "mPropellerBlurTextures", BlurTextures());
        });
        Wiring.Layout<AircraftArticulator>(a => Set(a, "mSurfaces", new[]
        {
            Surface(a.transform, "AileronLeft", ControlSurfaceE.Type.AILERON, 20f),
            Surface(a.transform, "AileronRight", ControlSurfaceE.Type.AILERON, -20f),
            Surface(a.transform, "Elevator", ControlSurfaceE.Type.ELEVATOR, 25f),
            Surface(a.transform, "Rudder", ControlSurfaceE.Type.RUDDER, 25f),
        }));
        Wiring.Layout<AircraftAutoLevel>(l =>
        {
            if (l.rollFactor == 0f) l.rollFactor = 0.5f;
            if (l.pitchFactor == 0f) l.pitchFactor = 0.25f;
        });
        // An AAA gun: a turret turning in azimuth, the gun pivot below it and the muzzle the
        // bullets leave from; it hunts the player.
        Wiring.Layout<AAAGun1>(g =>
        {
            if (g.mTurretPivot == null)
            {
                g.mTurretPivot = Wiring.Child(g.transform, "Turret").transform;
                g.mGunPivot = Wiring.Child(g.mTurretPivot, "Gun").transform;
                g.mAttach = Wiring.Child(g.mGunPivot, "Muzzle").transform;
                g.mAttach.localPosition = new Vector3(0f, 0f, 2f);
            }
            g.mBulletPrefab ??= Bullet;
            if (string.IsNullOrEmpty(g.mTargetTag)) g.mTargetTag = "Player";
            if (g.mFireRange == 0f)
            {
                g.mFireRange = 1200f; g.mAzimuthRange = 360f; g.mElevationRange = new FloatRange(-5f, 85f);
                g.mAziRate = 90f; g.mElvRate = 60f; g.mMinBurst = 3; g.mMaxBurst = 6;
                g.mMinPause = 0.5f; g.mMaxPause = 1.5f; g.mFireDelay = 0.1f;
            }
        });
    }

    static GameObject Aircraft(string name, string displayName)
    {
        GameObject go = EngineHost.NewPrefab(name);
        // Kinematic until a start point enables physics; the flight model adds its own gravity.
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
        rb.angularDrag = 2f;
        go.AddComponent<BoxCollider>().size = new Vector3(10f, 2f, 8f);
        Classify classify = go.AddComponent<Classify>();
        classify.mCats = Classify.C.FRIENDLY | Classify.C.AIR | Classify.C.AIRCRAFT;
        classify.mDisplayName = displayName;
        DamageTaker damage = go.AddComponent<DamageTaker>();
        go.AddComponent<CamValues>();
        go.AddComponent<AircraftState>();
        go.AddComponent<AircraftWeaponSystem>();
        MFGFlightModel model = go.AddComponent<MFGFlightModel>();
        model.mAsdRudderTorque = model.mAsdYawTorque / 2f;
        damage.mOnDamage3Event.AddPersistentCall(model, "OnDamage");
        go.AddComponent<EngineSim>();
        go.AddComponent<AircraftPropSpinner>();
        go.AddComponent<AircraftArticulator>();
        InterAct(go, eV.InterActMaterial.InterActId.METAL_AIRCRAFT);
        model.mTrailController = Wiring.Child(go.transform, "Contrails", typeof(TrailController)).GetComponent<TrailController>();
        Wiring.WireTree(go);
        return go;
    }

    /// <summary>A weapon package of the category, one weapon on each hard point.</summary>
    static GameObject Loadout(string name, Cat cat, Vector3[] hardPoints = null)
    {
        GameObject go = EngineHost.NewPrefab(name);
        go.AddComponent<WeaponPackage>().mCategory = cat;
        hardPoints ??= cat == Cat.GUNS || cat == Cat.BOMBS || cat == Cat.ROCKETS || cat == Cat.DEPTHCHARGES ? gWings : gBelly;
        for (int i = 0; i < hardPoints.Length; i++)
        {
            GameObject point = Wiring.Child(go.transform, "HardPoint" + (i + 1));
            point.transform.localPosition = hardPoints[i];
            Weapon(point, cat);
        }
        Wiring.WireTree(go);
        return go;
    }

    static void Weapon(GameObject at, Cat cat)
    {
        switch (cat)
        {
            case Cat.GUNS:
                AircraftWeaponGun gun = Arm<AircraftWeaponGun>(at, -1, 0.1f);
                gun.mNumClips = -1;
                gun.mHeatUpRate = 0.02f;
                gun.mCoolDownRate = 0.3f;
                gun.mBulletPrefab = Bullet;
                break;
            case Cat.BOMBS: Arm<AircraftWeaponBomb>(at, 2, 1f).mPrefab = gBomb; break;
            case Cat.DEPTHCHARGES: Arm<AircraftWeaponBomb>(at, 2, 1f).mPrefab = gDepthCharge; break;
            // Released like a bomb; it runs once it is in the water.
            case Cat.TORPEDOS: Arm<AircraftWeaponBomb>(at, 1, 1f).mPrefab = gTorpedo; break;
            case Cat.ROCKETS: Arm<AircraftWeaponRocketPod>(at, 4, 0.5f).mProjectilePrefab = gRocket; break;
            case Cat.DROPS: Arm<AircraftWeaponDrop>(at, 1, 1f).mPrefab = gCrate; break;
            case Cat.CAMERA: Arm<AircraftWeaponCam>(at, -1, 1f).mNumClips = -1; break;
        }
    }

    static T Arm<T>(GameObject at, int clip, float period) where T : AircraftWeaponBase
    {
        // The weapon's sound, played when it fires.
        eV.AudioEffect2Player sound = at.AddComponent<eV.AudioEffect2Player>();
        sound.mPlayOnEnable = false;
        sound.mAudioEffect = ScriptableObject.CreateInstance<eV.AudioEffect2>();
        sound.mAudioEffect.mClips = new[] { AudioClip.Create(typeof(T).Name, 44100, 1, 44100, false) };
        T w = at.AddComponent<T>();
        w.mClipSize = clip;
        w.mFirePeriod = period;
        w.mReloadTime = 1f;
        return w;
    }

    /// <summary>Builds the projectiles and their blasts; returns the bullet.</summary>
    static ProjectileBullet Projectiles()
    {
        GameObject trail = EngineHost.NewPrefab("BulletTrail");
        trail.AddComponent<MeshFilter>();
        trail.AddComponent<MeshRenderer>();
        BulletTrail2 trail2 = trail.AddComponent<BulletTrail2>();
        trail2.mEmitTime = new FloatRange(0.1f, 0.2f);
        trail2.mFadeTime = new FloatRange(0.1f, 0.3f);
        trail2.mHeadWidth = 0.1f;
        Wiring.WireTree(trail);

        // A bullet is a 10 m long trigger (it moves up to 7 m a frame) on a kinematic body.
        GameObject bullet = Shell("Bullet", true);
        BoxCollider box = bullet.AddComponent<BoxCollider>();
        box.size = new Vector3(0.5f, 0.5f, 10f);
        box.isTrigger = true;
        Doer(bullet, 10f);
        InterAct(bullet, eV.InterActMaterial.InterActId.GENERIC_BULLET);
        ProjectileBullet b = bullet.AddComponent<ProjectileBullet>();
        b.mTrailPrefab = trail2;

        gBomb = Ordnance<ProjectileBomb>("Bomb", Blast("BombBlast", 25f, 300f));
        InterAct(gBomb.gameObject, eV.InterActMaterial.InterActId.GENERIC_BOMB);
        gDepthCharge = Ordnance<ProjectileDepthCharge>("DepthCharge", Blast("DepthChargeBlast", 20f, 300f));
        // Its contact collider stays off until it is under water; this one feels the water zone
        // and the ground on the way down.
        gDepthCharge.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        ((ProjectileDepthCharge)gDepthCharge).mFuseTime = 0.5f;
        ((ProjectileDepthCharge)gDepthCharge).mFuseDepth = 10f;
        gTorpedo = Ordnance<ProjectileTorpedo>("Torpedo", Blast("TorpedoBlast", 15f, 500f));
        ((ProjectileTorpedo)gTorpedo).mFuseTime = 1f;

        GameObject rocket = Shell("Rocket", true);
        SphereCollider head = rocket.AddComponent<SphereCollider>();
        head.isTrigger = true;
        ProjectileRocket r = rocket.AddComponent<ProjectileRocket>();
        r.mBlastPrefab = Blast("RocketBlast", 10f, 150f);
        InterAct(rocket, eV.InterActMaterial.InterActId.ROCKET_SMALL);
        r.mAccel = 150f; r.mMaxVel = 250f;
        r.mRotErrorMag = 1f; r.mRotErrorFreq = 0.25f; r.mRotErrorTime = 0.25f;
        gRocket = r;

        GameObject crate = Shell("SupplyCrate", false);
        crate.AddComponent<BoxCollider>();
        gCrate = crate.AddComponent<ProjectileSupplyDrop>();

        foreach (GameObject p in new[] { bullet, rocket, crate }) Wiring.WireTree(p);
        return b;
    }

    /// <summary>Bombs, depth charges and torpedoes: kinematic under the aircraft until released,
    /// then they fall under gravity and blast.</summary>
    static ProjectileBase Ordnance<T>(string name, GameObject blast) where T : ProjectileBase
    {
        GameObject go = Shell(name, true);
        go.GetComponent<Rigidbody>().useGravity = true;
        go.AddComponent<SphereCollider>();
        T p = go.AddComponent<T>();
        Set(p, "mBlastPrefab", blast);
        Wiring.WireTree(go);
        return p;
    }

    /// <summary>A blast: a trigger sphere that damages what it touches, gone after two steps.</summary>
    static GameObject Blast(string name, float radius, float hitPoints)
    {
        GameObject go = Shell(name, true);
        SphereCollider s = go.AddComponent<SphereCollider>();
        s.radius = radius;
        s.isTrigger = true;
        Doer(go, hitPoints);
        go.AddComponent<DamageBlast>();
        Wiring.WireTree(go);
        return go;
    }

    static GameObject Shell(string name, bool kinematic)
    {
        GameObject go = EngineHost.NewPrefab(name);
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = kinematic;
        rb.useGravity = !kinematic;
        return go;
    }

    /// <summary>The interaction material that picks the effect of what it hits.</summary>
    public static void InterAct(GameObject go, eV.InterActMaterial.InterActId id) => go.AddComponent<eV.InterActMaterial>().mMaterial = id;

    static void Doer(GameObject go, float hitPoints)
    {
        DamageDoer d = go.AddComponent<DamageDoer>();
        d.mImpactEnabled = true;
        d.mImpactHP = hitPoints;
    }

    /// <summary>The propeller under the object (made once), with its blur disc below it.</summary>
    static Transform Propeller(Transform parent)
    {
        Transform model = parent.Find("Propeller");
        if (model != null) return model;
        model = Wiring.Child(parent, "Propeller", typeof(MeshRenderer)).transform;
        model.localPosition = new Vector3(0f, 0f, 4f);
        Wiring.Child(model, "PropellerBlur", typeof(MeshRenderer));
        return model;
    }

    static Texture2D[] BlurTextures() => Enumerable.Range(0, 4).Select(i => new Texture2D(4, 4) { name = "PropBlur" + i }).ToArray();

    static AudioSource Sound(Transform parent, string name)
    {
        AudioSource s = Wiring.Child(parent, name, typeof(AudioSource)).GetComponent<AudioSource>();
        s.clip = AudioClip.Create(name, 44100, 1, 44100, false);
        s.loop = true;
        return s;
    }

    static ControlSurfaceE Surface(Transform parent, string name, ControlSurfaceE.Type type, float maxDeflection) => new ControlSurfaceE
    {
        mTransform = Wiring.Child(parent, name).transform,
        mType = type,
        mMaxDeflection = maxDeflection,
    };

    /// <summary>Sets a serialized field the game keeps private, as the prefab file does.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
