/*
 * Configures one weapon mount and fires it. Start reads the weapon, gun and missile type fields,
 * loads the matching prefab from Resources, sets refire rate, capacitor drain, spread and volume,
 * and adds an AudioSource. Update fires whenever the cooldown has run out and wantToFire is set.
 * Fire spawns a bolt, beam or missile, hands it firingShipID and restarts the cooldown. With a
 * positive refire rate the public drain flag is true from a shot until the next Update; missiles
 * clear wantToFire after each launch, while guns and beams keep firing as long as it stays set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class WeaponController : MonoBehaviour
{
    public enum WeaponType
    {
        Gun,
        Beam,
        Missile,
        Special
    }

    public enum GunType
    {
        None,
        RPC,
        LTAC,
        Neutron,
        FusionLaser,
        GammaBurst,
        FtholterGun,
        GtholtaCannon,
        AsthertasRifle
    }

    public enum MissileType
    {
        None,
        Phoenix,
        Cyclops,
        Wyvren,
        Moljnir,
        EMP,
        Tsthardas
    }

    public enum SpecialType
    {
        None,
        CloakingDevice,
        CloningDevice
    }

    public int firingShipID;
    public WeaponController.WeaponType weaponType;
    public WeaponController.GunType gunType;
    public WeaponController.MissileType missileType;
    public WeaponController.SpecialType specialType;
    public List<GameObject> libraryProjectile;
    public int sequentialNumber;
    public bool wantToFire;
    public bool drain;
    private GameObject projectile;
    public GameObject muzzleFlash;
    public AudioClip fireSFX;
    /// <summary>
    /// The cooldown is set to this value on firing and lowered by deltaTime each frame, so it is
    /// the number of seconds between shots.
    /// </summary>
    public float refireRate;
    public float cooldown;
    private float volume = 0.135f;
    public Transform targetToTrack;
    public float launchSpeed;
    private ProjectileController projectileControl;
    public float range;
    private float damage;
    public float capacitorDrain;
    private float damagePercentage;
    private float damageRandom;
    private float velocity;
    private float missAmount;
    private bool triggerPulled;
    private bool isBusy;
    private bool hasFired;
    private GameObject Bolt;
    private GameObject Beam;
    private GameObject Missile;
    private GameObject Flash;
    private string sfx;
    private int frameCounter;
    private AudioSource soundFX;

    void Start()
    {
        // Guns reset their firing state here, and each gun branch below is a separate if on
        // gunType, so only the matching one applies.
        if (weaponType == WeaponController.WeaponType.Gun)
        {
            cooldown = 0;
            wantToFire = false;
            isBusy = false;
            if (gunType == WeaponController.GunType.RPC)
            {
                projectile = (GameObject)Resources.Load("FX/Bolt_RPC");
                refireRate = 0.2f;
                capacitorDrain = 2.0f;
                damagePercentage = 0.5f;
                missAmount = 1.0f;
                volume = 0.3f;
            }
            if (gunType == WeaponController.GunType.LTAC)
            {
                refireRate = 0.125f;
                capacitorDrain = 1.2f;
                damagePercentage = 0.5f;
                missAmount = 1.3f;
                projectile = (GameObject)Resources.Load("FX/Bolt_LTAC");
                sfx = "LTAC";
                volume = 0.25f;
            }
            if (gunType == WeaponController.GunType.Neutron)
            {
                refireRate = 0.45f;
                capacitorDrain = 4.2f;
                damagePercentage = 0.25f;
                projectile = (GameObject)Resources.Load("FX/Bolt_Neutron");
                sfx = "Neutron1";
                missAmount = 0.05f;
            }
            if (gunType == WeaponController.GunType.FtholterGun)
            {
                refireRate = 0.135f;
                capacitorDrain = 2.75f;
                damagePercentage = 0.25f;
                projectile = (GameObject)Resources.Load("FX/Bolt_Ftholter");
                sfx = "Neutron1";
                missAmount = 0.75f;
            }
            if (gunType == WeaponController.GunType.GtholtaCannon)
            {
                refireRate = 0.275f;
                capacitorDrain = 4f;
                damagePercentage = 0.25f;
                projectile = (GameObject)Resources.Load("FX/Bolt_Gtholta");
                missAmount = 0.5f;
                sfx = "Neutron1";
            }
            if (gunType == WeaponController.GunType.AsthertasRifle)
            {
                refireRate = 0.5f;
                capacitorDrain = 6.5f;
                damagePercentage = 0.25f;
                projectile = (GameObject)Resources.Load("FX/Bolt_Asthertas");
                sfx = "Neutron1";
                missAmount = 0.25f;
            }
            // Because this comes after the gun branches, every gun drain is scaled by 1.65: RPC's
            // 2.0 becomes 3.3 and LTAC's 1.2 becomes 1.98.
            capacitorDrain = capacitorDrain * 1.65f;
            // Gun range is copied from the loaded bolt prefab's ProjectileController.
            projectileControl = (ProjectileController)projectile.GetComponent("ProjectileController");
            range = projectileControl.range;
        }
        // Beam settings do not get the 1.65 drain scale or the range copy that guns get.
        if (weaponType == WeaponController.WeaponType.Beam)
        {
            if (gunType == WeaponController.GunType.AsthertasRifle)
            {
                refireRate = 3.0f;
                capacitorDrain = 12.0f;
                damagePercentage = 0.25f;
                projectile = (GameObject)Resources.Load("FX/Beam_Asthertas");
                sfx = "Neutron1";
                missAmount = 0.25f;
                Debug.Log("Beam Weapon Enabled using " + projectile.name);
            }
            if (gunType == WeaponController.GunType.GammaBurst)
            {
                refireRate = 6.0f;
                capacitorDrain = 80.0f;
                damagePercentage = 0.25f;
                projectile = (GameObject)Resources.Load("FX/Beam_Gamma");
                sfx = "Neutron1";
                missAmount = 0.05f;
                Debug.Log("Beam Weapon Enabled using " + projectile.name);
                volume = 0.85f;
            }
            if (gunType == WeaponController.GunType.FusionLaser)
            {
                refireRate = 0.65f;
                capacitorDrain = 8.0f;
                damagePercentage = 0.75f;
                projectile = (GameObject)Resources.Load("FX/Beam_Fusion");
                sfx = "Neutron1";
                missAmount = 0.15f;
                Debug.Log("Beam Weapon Enabled using " + projectile.name);
                volume = 0.25f;
            }
        }
        if (weaponType == WeaponController.WeaponType.Missile)
        {
            cooldown = 0;
            wantToFire = false;
            isBusy = false;
            hasFired = false;
            if (missileType == WeaponController.MissileType.Cyclops)
            {
                projectile = (GameObject)Resources.Load("Missile/Missile_Cyclops");
                refireRate = 10.0f;
                capacitorDrain = 0.0f;
                damagePercentage = 0.5f;
                missAmount = 1.0f;
            }
            if (missileType == WeaponController.MissileType.Phoenix)
            {
                projectile = (GameObject)Resources.Load("Missile/Missile_Phoenix");
                refireRate = 10.0f;
                capacitorDrain = 0.0f;
                damagePercentage = 0.5f;
                missAmount = 10000.0f;
            }
            if (missileType == WeaponController.MissileType.Wyvren)
            {
                // The resource path is spelled Wyvern, unlike the enum member, so it is written
                // out here.
                projectile = (GameObject)Resources.Load("Missile/Missile_Wyvern");
                refireRate = 10.0f;
                capacitorDrain = 0.0f;
                damagePercentage = 0.5f;
                missAmount = 10000.0f;
            }
            // These three share one branch because their prefab path is built from the enum name;
            // for example, EMP loads Missile/Missile_EMP.
            if (missileType == WeaponController.MissileType.Moljnir || missileType == WeaponController.MissileType.EMP || missileType == WeaponController.MissileType.Tsthardas)
            {
                projectile = (GameObject)Resources.Load("Missile/Missile_" + missileType);
                refireRate = 10.0f;
                capacitorDrain = 0.0f;
                damagePercentage = 0.5f;
                missAmount = 1.0f;
            }
        }
        // The AudioSource is added at runtime with the volume left by the matching branch, or the
        // default of 0.135. It plays at full level within 25 units, attenuates out to 250, and has
        // no Doppler pitch shift.
        soundFX = (AudioSource)gameObject.AddComponent("AudioSource");
        soundFX.clip = fireSFX;
        soundFX.volume = volume;
        soundFX.maxDistance = 250f;
        soundFX.minDistance = 25f;
        soundFX.dopplerLevel = 0;
    }

    void PlaySFX(float pitchVar)
    {
        // Pitch is drawn from 1 - pitchVar to 1 + pitchVar: guns and beams pass 0.1 for a range of
        // 0.9 to 1.1, and missiles pass 0 for a fixed pitch of 1.
        soundFX.pitch = UnityEngine.Random.Range(1.0f - pitchVar, 1.0f + pitchVar);
        soundFX.Play();
    }

    void Fire()
    {
        if (weaponType == WeaponController.WeaponType.Gun)
        {
            drain = true;
            isBusy = true;
            // The bolt spawns ahead by a hundredth of its prefab velocity, so a velocity of 400
            // puts it 4 units in front; the flash spawns 5 units ahead.
            Vector3 forwardSpawnPoint = gameObject.transform.position + (gameObject.transform.forward * (projectileControl.velocity / 100));
            {
                Vector3 forwardSpawnFlash = gameObject.transform.position + (gameObject.transform.forward * 5);
                {
                    // Each axis gets up to plus or minus missAmount degrees, divided by 3: RPC's
                    // 1.0 gives at most 0.33 degrees and Neutron's 0.05 about 0.017.
                    Vector3 angleMiss = new Vector3(UnityEngine.Random.Range(-missAmount, missAmount), UnityEngine.Random.Range(-missAmount, missAmount), UnityEngine.Random.Range(-missAmount, missAmount)) / 3f;
                    Bolt = (GameObject)UnityEngine.Object.Instantiate(projectile, forwardSpawnPoint, gameObject.transform.rotation);
                    ProjectileController bolt = Bolt.GetComponent<ProjectileController>();
                    if (muzzleFlash)
                    {
                        Flash = (GameObject)UnityEngine.Object.Instantiate(muzzleFlash, forwardSpawnFlash, gameObject.transform.rotation);
                        // Parenting the flash to the weapon's parent keeps it moving with that
                        // object after it spawns.
                        Flash.transform.parent = gameObject.transform.parent;
                    }
                    // The spread is composed onto the weapon's rotation in its local frame, and
                    // the spin that follows turns about the bolt's own forward axis, so it rolls
                    // the bolt without changing its heading.
                    Bolt.transform.rotation = gameObject.transform.rotation * Quaternion.Euler(angleMiss);
                    Bolt.transform.RotateAround(Bolt.transform.forward, UnityEngine.Random.Range(0f, 360f));
                    bolt.firingShipID = firingShipID;
                    PlaySFX(0.1f);
                    cooldown = refireRate;
                }
            }
        }
        if (weaponType == WeaponController.WeaponType.Beam)
        {
            drain = true;
            isBusy = true;
            Vector3 forwardSpawnFlash = gameObject.transform.position + (gameObject.transform.forward * 3);
            {
                // Beam spread is not divided by 3, and it adds 90 degrees about the local X axis,
                // which Rotate applies in the beam's own space.
                Vector3 angleMiss = new Vector3(UnityEngine.Random.Range(-missAmount, missAmount) + 90, UnityEngine.Random.Range(-missAmount, missAmount), UnityEngine.Random.Range(-missAmount, missAmount));
                Beam = (GameObject)UnityEngine.Object.Instantiate(projectile, gameObject.transform.position + (gameObject.transform.forward * 3), gameObject.transform.rotation);
                ProjectileController beam = Beam.GetComponent<ProjectileController>();
                if (muzzleFlash)
                {
                    Flash = (GameObject)UnityEngine.Object.Instantiate(muzzleFlash, forwardSpawnFlash, gameObject.transform.rotation);
                    Flash.transform.parent = gameObject.transform.parent;
                }
                Beam.transform.Rotate(angleMiss);
                // GammaBurst beams keep their orientation, while other beams get a random spin
                // about their up axis.
                if (gunType != WeaponController.GunType.GammaBurst)
                {
                    Beam.transform.RotateAround(Beam.transform.up, UnityEngine.Random.Range(0f, 360f));
                }
                // Parenting the beam to the weapon's parent makes it follow that object.
                Beam.transform.parent = gameObject.transform.parent;
                beam.firingShipID = firingShipID;
                PlaySFX(0.1f);
                cooldown = refireRate;
            }
        }
        if (weaponType == WeaponController.WeaponType.Missile)
        {
            drain = true;
            isBusy = true;
            hasFired = true;
            Missile = (GameObject)UnityEngine.Object.Instantiate(projectile, gameObject.transform.position, gameObject.transform.rotation);
            ProjectileController missile = Missile.GetComponent<ProjectileController>();
            // The missile gets launchSpeed as its starting speed and is given the tracked target
            // only if one is set; otherwise targetToSeek stays as it was on the prefab.
            missile.startVelocity = launchSpeed;
            missile.firingShipID = firingShipID;
            if (targetToTrack)
            {
                missile.targetToSeek = targetToTrack;
            }
            PlaySFX(0);
            cooldown = refireRate;
            // Clearing the request limits it to one missile per request, so the owner must set
            // wantToFire again.
            wantToFire = false;
        }
    }

    void Update()
    {
        // isBusy is reset before it is tested, so whether a shot fires depends only on the
        // cooldown and wantToFire.
        if (cooldown <= 0)
        {
            isBusy = false;
            if (wantToFire && !isBusy)
            {
                // Integer Random.Range excludes the upper bound, so frame is 1 to 12 and the
                // modulo never divides by zero; only LTAC goes through this gate.
                int frame = UnityEngine.Random.Range(1, 13);
                if (gunType == WeaponController.GunType.LTAC)
                {
                    if (frameCounter % frame == 0)
                    {
                        Fire();
                    }
                }
                else
                {
                    Fire();
                }
            }
        }
        else
        {
            // While cooling, drain and hasFired are cleared each frame and the cooldown falls by
            // the frame time; a refireRate of 0.2 at 60 frames per second gives about 12 frames
            // between shots.
            drain = false;
            hasFired = false;
            cooldown -= UnityEngine.Time.deltaTime;
        }
    }
}
