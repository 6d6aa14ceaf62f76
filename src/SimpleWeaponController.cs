using UnityEngine;

public class SimpleWeaponController : MonoBehaviour
{
	public enum WeaponType
	{
		RPC,
		LTAC,
		Neutron,
		FusionLaser,
		GammaBurster,
		FtholterGun,
		GtholtaCannon,
		AsthertasRifle,
		Phoenix,
		Cyclops,
		Wyvren,
		Moljnir,
		EMP,
		Tsthardas	
	}
	
	public WeaponType weaponType;
	public GameObject projectilePrefab;
	public GameObject muzzleFlashPrefab;
	public AudioClip fireSound;
	
	bool isGun;
	float cooldown;
	float fireRate;
	float missAmount;
	AudioSource soundFX;
	string ownerName;

	/// <summary>
	/// Simple Start function
	/// </summary>
	void Start ()
	{
		// Assume valid user weapon until otherwise stated
		isGun = true;
		
		// Initialize variables and check if user selected an invalid/cheating weapon
		cooldown = 0;
		// Default volume for every valid gun; only LTAC raises it.
		float gunVolume = 0.135f;
		// Only these six types get a fire rate and spread; every other enum value leaves isGun
		// false, so Shoot does nothing for it.
		if(weaponType == WeaponType.RPC)
		{
			fireRate = 0.2f;
			missAmount = 1.0f;
		}	
		else if(weaponType == WeaponType.LTAC)
		{
			fireRate = 0.125f;
			missAmount = 3.5f;
			gunVolume = 0.25f;
		}
		else if(weaponType == WeaponType.Neutron)
		{
			fireRate = 0.45f;
			missAmount = 0.25f;
		}
		else if(weaponType == WeaponType.FtholterGun)
		{
			fireRate = 0.135f;
			missAmount = 2.75f;
		}
		else if(weaponType == WeaponType.GtholtaCannon)
		{
			fireRate = 0.275f;
			missAmount = 1.5f;
		}
		else if(weaponType == WeaponType.AsthertasRifle)
		{
			fireRate = 0.5f;
			missAmount = 0.75f;
		}
		else
		{
			isGun = false;
		}
		
		// Start up the Audio Source for the weapon
		soundFX = (AudioSource)gameObject.AddComponent("AudioSource");
		soundFX.clip = fireSound;
		soundFX.volume = gunVolume;
		// Anything past maxDistance is quiet; inside minDistance the shot plays at full set
		// volume.
		soundFX.maxDistance = 250f;
		soundFX.minDistance = 30f;
		soundFX.dopplerLevel = 0f;
		
		// Get owner name
		SimpleShipData data = transform.parent.GetComponent<SimpleShipData>();
		// The weapon must be a child of an object carrying SimpleShipData, or Start throws.
		ownerName = data.pilotName;
		
	}
	
	/// <summary>
	/// Sound played when weapons fire
	/// </summary>
	/// <param name="pitchVar">Pitch variability in SFX</param>
	void PlaySFX(float pitchVar = 0f)
	{
		soundFX.pitch = Random.Range(1.0f - pitchVar, 1.0f + pitchVar);
		soundFX.Play();
	}
	
	/// <summary>
	/// Firing off a round to all other players
	/// </summary>
	public void Shoot()
	{
		// If the weapon is still cooling down, do nothing
		if(cooldown > 0) { return; }
		
		// If the weapon is valid, fire it off
		if(isGun)
		{
			// Randomize missing shots
			Vector3 randomAngle = new Vector3(Random.Range(-missAmount,missAmount),
				Random.Range(-missAmount,missAmount),
				Random.Range(-missAmount,missAmount))/3.0f;
			
			// Allocate a network view ID to the projectile
			NetworkViewID projectileViewID = Network.AllocateViewID();
			
			// Send out the shot to everyone else
			networkView.RPC("fireShot", RPCMode.Others, projectileViewID, randomAngle);
			
			// If there is a muzzleFlashPrefab code, fire it w/ the weapon shot
			if(muzzleFlashPrefab)
			{
				GameObject particles = (GameObject)Network.Instantiate(muzzleFlashPrefab, 
					transform.position + transform.forward*5, transform.rotation, 0);
				// Parenting to the ship keeps the flash with the ship as it moves.
				particles.transform.parent = gameObject.transform.parent;
				// The flash is over at once: players who join later do not get it from the buffer.
				Network.RemoveRPCs(particles.networkView.viewID);
			}
			
			// Start firing off SFX, with pitch contraints
			PlaySFX(0.1f);
			
			// Reset the cooldown for firing off multiple rounds
			cooldown = fireRate;
		}
	}
	
	/// <summary>
	/// Update cooldown every frame.
	/// </summary>
	void Update()
	{
		if(cooldown > 0)
		{
			// Cooldown may go slightly negative; Shoot only checks that it is above zero.
			cooldown -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// RPC COMMAND: Firing off a round to everyone else, excluding the sender.
	/// </summary>
	[RPC]
	void fireShot(NetworkViewID networkViewID, Vector3 randomAngle)
	{
		// Fires the projectile forward with some miss RNG
		GameObject projectile = (GameObject)Instantiate(projectilePrefab, 
			transform.position + transform.forward*10, transform.rotation*Quaternion.Euler(randomAngle));
		// The prefab needs both a NetworkView and a SimpleProjectileController, since both are
		// used without a null check.
		NetworkView projNW = projectile.GetComponent<NetworkView>();
		// Every receiver assigns the sender's allocated ID, so the copies of one shot share a view
		// ID.
		projNW.viewID = networkViewID;
		SimpleProjectileController control = projectile.GetComponent<SimpleProjectileController>();
		control.ownerName = ownerName;
	}

}
