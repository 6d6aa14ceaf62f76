/*
 * Applies weapon hits to the player ship: shots from other ships drain shield first and then
 * armor, and at zero armor the ship is marked dead, its collider disabled if present, and a timer
 * started. At 4 seconds the timer starts a black camera fade and after 5 it loads the
 * HumanShipSelect scene.
 */
using UnityEngine;

public class PlayerDamageController : MonoBehaviour {
	
	CockpitController cockpit;
    ShipController playerController;

	/// <summary>
	/// -1 means no countdown; death sets it to 0 and Update adds frame time from then on.
	/// </summary>
	float respawnTimer;
    bool isFading;
	
	void Start () {
		cockpit=(CockpitController)GameObject.FindGameObjectWithTag("Cockpit").GetComponent("CockpitController");
		respawnTimer=-1;
		isFading= false;
	}
	
	void Update () {
        // Retried each frame until the cockpit exposes shipRef.
        if (!playerController && cockpit.shipRef)
        {
            playerController = cockpit.shipRef.GetComponent<ShipController>();
        }

        if (!isFading && respawnTimer > 4.0f)
        {
            CameraFade.StartAlphaFade(Color.black, false, 1f, 0.5f);
            isFading = true;
        }

		if (respawnTimer>5){
			Screen.lockCursor=false;
			Application.LoadLevel("HumanShipSelect");		
		}
		
		
		if (respawnTimer>=0){
			respawnTimer+=Time.deltaTime;
		}
	}
	
	void OnTriggerEnter(Collider other) {

		if (other.gameObject.CompareTag("Weapon"))
        {
			
            ProjectileController thisProj = other.gameObject.GetComponent<ProjectileController>();
			
            // Shots carrying the player's own ship ID are ignored.
            if (cockpit.shipVar.shipID != thisProj.firingShipID)
            {
				
                GameObject impact = (GameObject)Instantiate(thisProj.destroyEffect, other.transform.position, other.transform.rotation);
                impact.transform.parent = gameObject.transform;
				
                // A shot the shield can fully absorb drains only the shield; otherwise the excess
                // hits armor, e.g. shield 10 and damage 25 cost 15 armor and empty the shield.
                if (cockpit.frontShield >= thisProj.damage)
                {
                    cockpit.frontShield -= thisProj.damage;



                    Vector3 where = other.transform.position - gameObject.transform.position;
                    playerController.DoShieldHit(gameObject.transform.position, where.normalized, 1.0f, false);

                    
                }
                else
                {
                    cockpit.frontArmor -= thisProj.damage - cockpit.frontShield;
                    cockpit.frontShield = 0.0f;
                }
                
                // isPlayerDead ensures the death handling and the timer start happen once.
                if (!cockpit.isPlayerDead && cockpit.frontArmor <= 0.0f)
                {
                    playerController.CoreDamage = 0.0f;
                    playerController.isSlave = false;
                    // instead of destroying the ship, just disable it
                    cockpit.isPlayerDead = true;
                    if (cockpit.ship.collider)
						cockpit.ship.collider.enabled = false;
                    respawnTimer = 0.0f;
                }
				
                thisProj.hitDetected= true;
                thisProj.KillMe(false,Vector3.zero,0);

			}
		}
	}
}
