/*
 * Steers a ShipController toward the main camera's object each frame and lays random spin and
 * dodge manoeuvres over that pursuit. Start sets overRide, which a manoeuvre clears while it runs
 * and restores when it ends, and picks a fixed random aim offset and a fixed random steering
 * vector. DoAIStuffs runs from Update only while the ship is neither a slave nor destroyed. It
 * sets destination, throttle and afterburn by range, counts down any active manoeuvre, and fires
 * when the nose points at the target.
 */
using System;
using UnityEngine;

public class AlternateAI : MonoBehaviour
{
    private ShipController ship;
    private GameObject Player;
    private Vector3 RandomDest;
    private float RandomSpinTrigger;
    private float RandomDodgeTrigger;
    private Vector3 RandomSteering;
    private WeaponController[] weapons;
    private float DistToTarget;
    private bool Spin;
    private bool Dodge;
    private bool Aim;
    private float SpinTime;
    private float DodgeTime;

    void Start()
    {
        ship = (ShipController)gameObject.GetComponent("ShipController");
        Player = UnityEngine.Camera.mainCamera.gameObject;
        ship.overRide = true;
        // The offset is up to one unit and is chosen once, so separate instances aim at slightly
        // different points.
        RandomDest = UnityEngine.Random.insideUnitSphere * 1.0f;
        // RandomSteering is never reassigned, so every dodge of this ship uses the same steering
        // vector.
        RandomSteering = UnityEngine.Random.insideUnitSphere;
        weapons = gameObject.GetComponentsInChildren<WeaponController>();
    }

    private void DoAIStuffs()
    {
        {
            DistToTarget = (gameObject.transform.position - Player.transform.position).magnitude;
            {
                ship.destination = Player.transform.position + RandomDest + Player.transform.forward * 10;
                // The rolls are fresh each frame, so the spin and dodge chances apply per frame
                // and their rate over time depends on frame rate.
                RandomSpinTrigger = UnityEngine.Random.Range(0.0f, 1.0f);
                RandomDodgeTrigger = UnityEngine.Random.Range(0.0f, 1.0f);
                if (DistToTarget < 100)
                {
                    ship.throttle = 0.5f;
                }
                else
                {
                    ship.throttle = 1.0f;
                }
                // Beyond 800 units both rolls are zeroed, so no new spin or dodge starts while
                // closing in, but one already running carries on below.
                if (DistToTarget > 800)
                {
                    ship.afterBurn = true;
                    RandomSpinTrigger = 0.0f;
                    RandomDodgeTrigger = 0.0f;
                }
                else
                {
                    ship.afterBurn = false;
                }
                if (RandomSpinTrigger > 0.995f)
                {
                    if (!Spin)
                    {
                        Spin = true;
                    }
                }
                else
                {
                    // While no spin is running, its duration is rerolled every frame so a 0.5 to 2
                    // second span is ready when one starts, and it stops changing once Spin is
                    // true.
                    if (!Spin)
                    {
                        SpinTime = UnityEngine.Random.Range(0.5f, 2.0f);
                    }
                }
                if (RandomDodgeTrigger > 0.9975f)
                {
                    if (!Dodge)
                    {
                        Dodge = true;
                    }
                }
                else
                {
                    if (!Dodge)
                    {
                        DodgeTime = UnityEngine.Random.Range(2.0f, 3.0f);
                    }
                }
                // Spin and Dodge run after the range rules, so Dodge's afterburn overrides the
                // false set at 800 units or less, and if both run at once Dodge's steering
                // replaces Spin's.
                if (Spin)
                {
                    if (SpinTime > 0)
                    {
                        ship.overRide = false;
                        ship.steering = new Vector3(0, 0, 1);
                        SpinTime = SpinTime - UnityEngine.Time.deltaTime;
                    }
                    else
                    {
                        ship.overRide = true;
                        Spin = false;
                    }
                }
                if (Dodge)
                {
                    if (DodgeTime > 0)
                    {
                        ship.overRide = false;
                        ship.steering = RandomSteering;
                        ship.afterBurn = true;
                        DodgeTime = DodgeTime - UnityEngine.Time.deltaTime;
                    }
                    else
                    {
                        ship.overRide = true;
                        ship.afterBurn = false;
                        Dodge = false;
                    }
                }
                Vector3 directionVector = Player.transform.position - gameObject.transform.position;
                float magn = directionVector.magnitude;
                // This is the dot of two unit vectors, so 0.95 means within about 18 degrees of
                // dead ahead (acos 0.95 is about 18.2 degrees).
                float alignment = UnityEngine.Vector3.Dot(gameObject.transform.forward.normalized, directionVector.normalized);
                if (alignment >= 0.95f)
                {
                    if (!ship.isDestroyed)
                    {
                        // The second FireGuns argument is 1 while power is under 85% of powerMax
                        // and 0 otherwise, so 80 of 100 gives 1 and 90 gives 0.
                        if (ship.powerLevel < ship.powerMax * 0.85f)
                        {
                            ship.FireGuns(magn, 1);
                        }
                        else
                        {
                            ship.FireGuns(magn, 0);
                        }
                    }
                    else
                    {
                        ship.CeaseFire();
                    }
                }
                else
                {
                    ship.CeaseFire();
                }
            }
        }
    }

    void Update()
    {
        if (!ship.isSlave)
        {
            if (!ship.isDestroyed)
            {
                DoAIStuffs();
            }
        }
    }
}
