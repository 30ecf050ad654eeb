/*
 * xUnit tests of the weapon and damage code. Each one spawns an aircraft and targets through the
 * FlightTest helpers, drives fire input through the game's aircraft controller screen, advances
 * simulated time with EngineHost.Run, and then checks hit points, destruction messages and
 * projectile or turret state. One test each covers gun hits, bomb fall and blast range, armor
 * subtraction and AAA turret aim.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using Xunit;

public class WeaponTests : FlightTest
{
    [Fact]
    public void GunFireWearsTargetDownUntilTargetBaseIsDestroyedAndReported()
    {
        AircraftWeaponGun[] guns = Spawn(new Vector3(0f, 100f, 0f), Quaternion.identity, false).GetComponentsInChildren<AircraftWeaponGun>();
        // A clip size on a gun doesn't limit it: guns are unlimited.
        foreach (AircraftWeaponGun gun in guns) gun.mClipSize = 3;
        DamageTaker target = Target(new Vector3(0f, 100f, 150f), 50f);
        var health = new List<float>();
        // The target has 50 hit points and takes 10 a bullet, so the recorded values step from
        // 40/50 = 0.8 down to 0. Distinct drops the repeated 0 from hits that land after the kill.
        target.mOnDamageEvent.AddListener(health.Add);
        var destroyed = new List<GameObject>();
        MsgTargetDestroyed.Add(m => destroyed.Add(((MsgTargetDestroyed)m.Data).mTarget));
        MsgTargetFirstHit firstHit = null;
        MsgTargetFirstHit.Add(m => firstHit = (MsgTargetFirstHit)m.Data);

        mGame.GetAircraftControllerScreen().SetFirePrimary(true);
        EngineHost.Run(1.5f);

        // 10 hit points a bullet. A hit landing with the killing one still counts, but the target
        // is destroyed and reported once, and its collider is off after that.
        Assert.Equal(new[] { 0.8f, 0.6f, 0.4f, 0.2f, 0f }, health.Distinct());
        Assert.Equal(new[] { target.gameObject }, destroyed);
        Assert.False(target.GetComponent<Collider>().enabled);
        // A negative ammo count shows that each gun fired past its clip of 3.
        Assert.All(guns, gun => Assert.True(gun.GetAmmoCount() < 0, "ammo " + gun.GetAmmoCount()));
        // The first hit is reported with the gun that fired it.
        Assert.Contains(firstHit.mOwner, guns.Select(gun => gun.gameObject));
    }

    [Fact]
    public void ReleasedBombFallsAndItsBlastDamagesOnlyWhatIsInRange()
    {
        MFGFlightModel aircraft = Spawn(new Vector3(0f, 60f, 0f), Quaternion.identity, false, 15001000);
        DamageTaker near = Target(new Vector3(0f, 0f, 10f), 500f), far = Target(new Vector3(0f, 0f, 100f), 500f);
        aircraft.GetWeaponSystem().SetWeapon(PurchasablesInfo.CATEGORIES.BOMBS);

        mGame.GetAircraftControllerScreen().SetFirePrimary(true);
        EngineHost.Run(0.2f);
        mGame.GetAircraftControllerScreen().SetFirePrimary(false);
        // Bombs whose root is still the aircraft have not been released, so they are left out.
        ProjectileBomb[] released = Object.FindObjectsOfType<ProjectileBomb>().Where(b => b.transform.root != aircraft.transform).ToArray();
        float height = released[0].transform.position.y;
        EngineHost.Run(1f);

        Assert.Equal(2, released.Length);
        // 4.9 is half of 9.8 m/s² times one second squared, the drop from rest over that second.
        Assert.True(released[0].transform.position.y < height - 4.9f, "fell to " + released[0].transform.position.y);
        // One second after release no blast has gone off yet.
        Assert.Equal(500f, near.GetCurHitPoints());

        EngineHost.Run(3f);

        // Both went off on the ground, 300 hit points a blast.
        Assert.True(released.All(b => b == null));
        // Two blasts of 300 make 600 against 500 hit points, and the count ends at 0 rather than
        // going negative.
        Assert.Equal(0f, near.GetCurHitPoints());
        // At 100 m the far target is outside the blast.
        Assert.Equal(500f, far.GetCurHitPoints());
    }

    [Fact]
    public void AircraftArmorTakesItsValueOffEachHitUnlessTheHitIgnoresArmor()
    {
        MFGFlightModel aircraft = Spawn(new Vector3(0f, 300f, 0f), Quaternion.identity, false);
        DamageTaker taker = aircraft.GetComponent<DamageTaker>();
        DamageDoer bullet = Prefabs.Bullet.GetComponent<DamageDoer>();
        DamageDoer piercing = new GameObject("Piercing").AddComponent<DamageDoer>();
        piercing.mIgnoreArmor = true;

        // The Texan's armor in the aircraft database is 2.
        taker.DoDamage(bullet, 10f);
        // The aircraft starts with 400 hit points, and a hit of 10 less armor 2 takes 8.
        Assert.Equal(392f, taker.GetCurHitPoints());
        taker.DoDamage(bullet, 1f);
        // A 1-point hit is below the armor of 2, so nothing is taken and nothing is added back.
        Assert.Equal(392f, taker.GetCurHitPoints());
        taker.DoDamage(piercing, 10f);
        // When armor is ignored, the full 10 comes off.
        Assert.Equal(382f, taker.GetCurHitPoints());
    }

    [Fact]
    public void AAAGunTurnsOntoAnAircraftInRangeAndHitsIt()
    {
        MFGFlightModel aircraft = Spawn(new Vector3(0f, 300f, 0f), Quaternion.identity, false);
        AAAGun1 gun;
        using (EngineHost.Building())
        {
            gun = new GameObject("AAA").AddComponent<AAAGun1>();
            gun.transform.position = new Vector3(200f, 0f, 0f);
            Wiring.WireTree(gun.gameObject);
        }

        EngineHost.Run(6f);

        Assert.Equal(aircraft.name, gun.mDbgTargetName);
        // The expected elevation is atan2(300, 200), about 56.3 degrees, toward an aircraft 300 up
        // and 200 away.
        Assert.Equal(Mathf.Atan2(300f, 200f) * Mathf.Rad2Deg, gun.mElvCur, 0.5f);
        // The aircraft lies toward −x from the gun, which is a yaw of −90 degrees.
        Assert.Equal(-90f, Mathf.DeltaAngle(0f, gun.mTurretPivot.localEulerAngles.y), 0.5f);
        Assert.True(aircraft.GetCurHitPoints() < 400f, "hit points " + aircraft.GetCurHitPoints());

        Object.Destroy(aircraft.gameObject);
        EngineHost.Run(2f);
        // Once the aircraft is destroyed, the gun drops its target and reports "none".
        Assert.Equal("none", gun.mDbgTargetName);
    }
}
