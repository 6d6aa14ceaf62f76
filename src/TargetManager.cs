/*
 * Chooses and displays the player's current target from the ships under the mission's transforms
 * container. TargetNearestEnemy demotes the old target's radar blip, picks a live ship either by
 * distance or by closeness to the crosshair, promotes its blip and fills the id, type and picture
 * readouts. Update starts a selection from two input buttons, retargets when the target is
 * destroyed, refreshes the distance each frame and resets the readouts to N/A once no target
 * remains. The shipController field is shared by both methods and holds the controller from the
 * most recent lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TargetManager : MonoBehaviour
{
    public Transform currentTarget;
    public Transform centerDisplay;
    public Texture2D nullTexture;
    public List<Texture2D> targetTextures;
    public TextMesh id;
    public TextMesh type;
    public TextMesh distance;
    public GameObject targetDisplay;
    private MissionManager missionManager;
    private RadarManager radarManager;
    private Transform transformContainer;
    private AnimateTiledTexture animTexture;
    private ShipController shipController;

    void Start()
    {
        {
            // Both managers are found by tag, so objects tagged MissionManager and RadarDisplay
            // must exist when this starts.
            missionManager = (MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent("MissionManager");
            radarManager = (RadarManager)GameObject.FindGameObjectWithTag("RadarDisplay").GetComponent("RadarManager");
            transformContainer = missionManager.transformsContainer;
            animTexture = (AnimateTiledTexture)targetDisplay.GetComponent("AnimateTiledTexture");
            animTexture.startupAnimation = "idle";
        }
    }

    public void TargetNearestEnemy(bool toCrosshair)
    {
        Transform nearestTarget = null;
        float targetDist = 0;
        // The outgoing target's blip is destroyed and respawned with false, and the chosen
        // target's blip is respawned with true below, so one ship can be demoted and then promoted
        // in the same call.
        if (currentTarget)
        {
            shipController = (ShipController)currentTarget.GetComponent("ShipController");
            if (shipController)
            {
                UnityEngine.Object.Destroy(shipController.radarBlip);
                radarManager.SpawnRadarBlip(currentTarget.gameObject, false);
            }
        }
        foreach (Transform child in transformContainer)
        {
            ShipController targetShip = (ShipController)child.GetComponent("ShipController");
            // Children without a ShipController, or already destroyed, are passed over.
            if (!targetShip || targetShip.isDestroyed)
            {
            }
            else if (toCrosshair == false)
            {
                Vector3 relativePos = child.position - Camera.mainCamera.transform.position;
                // Squared distance keeps the ordering without a square root: ships 10 and 20 units
                // away give 100 and 400, and the first wins.
                float currentDist = relativePos.sqrMagnitude;
                // The first valid candidate is always accepted, so the starting value of 0 in
                // targetDist never decides the choice.
                if ((!nearestTarget) || (currentDist < targetDist))
                {
                    targetDist = currentDist;
                    nearestTarget = child;
                }
            }
            else
            {
                Vector3 cameraForward = Camera.main.transform.forward;
                cameraForward = cameraForward.normalized;
                Vector3 shipDirection = child.position - Camera.main.transform.position;
                shipDirection.Normalize();
                // Both vectors are unit length, so the dot is 1 at the crosshair center and -1
                // directly behind; the largest value wins, with targetDist reused as the best dot.
                float dot = Vector3.Dot(cameraForward, shipDirection);
                if ((!nearestTarget) || (dot > targetDist))
                {
                    targetDist = dot;
                    nearestTarget = child;
                }
            }
        }
        // If no valid child exists, the target is cleared.
        if (!nearestTarget)
            currentTarget = null;
        if (nearestTarget)
        {
            currentTarget = nearestTarget;
            // The controller is looked up again so that shipController, which Update reads, refers
            // to the new target.
            shipController = (ShipController)currentTarget.GetComponent("ShipController");
            if (shipController)
            {
                Debug.Log("Targeting new nearest enemy: " + shipController.shipName);
                UnityEngine.Object.Destroy(shipController.radarBlip);
                radarManager.SpawnRadarBlip(currentTarget.gameObject, true);
                // With an empty name only id changes, so type and picture keep whatever the
                // previous target set.
                if (!String.IsNullOrEmpty(shipController.shipName))
                {
                    id.text = shipController.shipName;
                    // Maps the class enum to a label, and any other class value shows Unknown.
                    if (shipController.shipClass == ShipController.defineClass.Bomber)
                    {
                        type.text = "Bomber";
                    }
                    else
                    {
                        if (shipController.shipClass == ShipController.defineClass.Capital)
                        {
                            type.text = "Capital";
                        }
                        else
                        {
                            if (shipController.shipClass == ShipController.defineClass.Corvette)
                            {
                                type.text = "Corvette";
                            }
                            else
                            {
                                if (shipController.shipClass == ShipController.defineClass.Fighter)
                                {
                                    type.text = "Fighter";
                                }
                                else
                                {
                                    if (shipController.shipClass == ShipController.defineClass.SuperHeavy)
                                    {
                                        type.text = "Super Heavy";
                                    }
                                    else
                                    {
                                        type.text = "Unknown";
                                    }
                                }
                            }
                        }
                    }
                    // Named ships pick a picture by a fixed index into targetTextures, which
                    // therefore needs at least five entries; any other name shows nullTexture with
                    // the idle animation.
                    if (shipController.shipName == "Dferhtas")
                    {
                        targetDisplay.renderer.material.mainTexture = targetTextures[3];
                        animTexture.PlayAnim("cycle", AnimateTiledTexture.PlayMode.PlayAndLoop);
                    }
                    else if (shipController.shipName == "Eurhti")
                    {
                        targetDisplay.renderer.material.mainTexture = targetTextures[2];
                        animTexture.PlayAnim("cycle", AnimateTiledTexture.PlayMode.PlayAndLoop);
                    }
                    else if (shipController.shipName == "Jurhta")
                    {
                        targetDisplay.renderer.material.mainTexture = targetTextures[1];
                        animTexture.PlayAnim("cycle", AnimateTiledTexture.PlayMode.PlayAndLoop);
                    }
                    else if (shipController.shipName == "Kherhti")
                    {
                        targetDisplay.renderer.material.mainTexture = targetTextures[4];
                        animTexture.PlayAnim("cycle", AnimateTiledTexture.PlayMode.PlayAndLoop);
                    }
                    else if (shipController.shipName == "Stralhta")
                    {
                        targetDisplay.renderer.material.mainTexture = targetTextures[0];
                        animTexture.PlayAnim("cycle", AnimateTiledTexture.PlayMode.PlayAndLoop);
                    }
                    else
                    {
                        targetDisplay.renderer.material.mainTexture = nullTexture;
                        animTexture.PlayAnim("idle", AnimateTiledTexture.PlayMode.PlayAndLoop);
                    }
                }
                else
                {
                    id.text = "Unknown";
                }
            }
        }
    }

    private void AnimationControl(float state, float damageQuadrant)
    {
        // Both parameters are ignored. Because this is called every frame, the display is reset to
        // nullTexture for as long as this object's init animation is at or past 80% of its length.
        if (gameObject.animation["init"].normalizedTime >= 0.8f)
        {
            targetDisplay.renderer.material.mainTexture = nullTexture;
        }
    }

    void Update()
    {
        if (cInput.GetButtonDown("Target Nearest Enemy"))
        {
            TargetNearestEnemy(false);
        }
        if (cInput.GetButtonDown("Target Nearest Enemy to Crosshair"))
        {
            TargetNearestEnemy(true);
        }
        if (currentTarget)
        {
            // shipController holds the controller from the last lookup; retargeting clears
            // currentTarget when no live ship remains, which is why it is checked a second time.
            if (shipController && shipController.isDestroyed)
            {
                Debug.Log("Target switched!");
                TargetNearestEnemy(false);
            }
            if (currentTarget)
            {
                // The distance is in world units and uses the float's default ToString.
                distance.text = Vector3.Distance(currentTarget.transform.position, Camera.main.transform.position).ToString();
            }
        }
        // Comparing against N/A makes the reset run once after the target is lost, not every
        // frame.
        if ((!currentTarget) && (distance.text != "N/A"))
        {
            id.text = "N/A";
            type.text = "N/A";
            distance.text = "N/A";
            targetDisplay.renderer.material.mainTexture = nullTexture;
            currentTarget = null;
        }
        AnimationControl(0.0f, 1F);
    }
}
