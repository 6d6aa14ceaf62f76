/*
 * Runs a combat session. Start creates the cockpit whose name matches HumanShipSelect.playerShip,
 * finds the cockpit and radar by tag, registers ships already under transformsContainer and spawns
 * three friendly Copperheads. New ships go through SpawnShip and RegisterShip, which instantiate
 * under transformsContainer, attach an AI component by name and ask RadarManager for a blip.
 * Update counts ships carrying AlternateAI as enemies, and that count drives both wave spawning
 * and MusicManager's intensity.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour
{
    public enum ShipType
    {
        Copperhead,
        RandomAlien,
    };

    public List<GameObject> humanCockpits;
    public bool spawnEnemies;
    public Transform transformsContainer;
    public List<GameObject> humanFighterPrefabs;
    public List<GameObject> alienFighterPrefabs;
    public int waveSize = 3;
    private CockpitController cockpit;
    private RadarManager radarManager;
    private float nextWave = 25f;
    public GameObject optionsMenu;
     public bool isPaused;

     public float pauseTimeScale;

    /// <summary>
    /// Null ships are ignored; the AI component is added by its type name, and no blip is made when
    /// hasRadarBlip is false or no RadarManager was found.
    /// </summary>
    public void RegisterShip(GameObject ship, string aiModule = "", bool hasRadarBlip = true)
    {
        if (!ship)
            return;

        if (!string.IsNullOrEmpty(aiModule))
            ship.AddComponent(aiModule);

        if (hasRadarBlip && radarManager)
            radarManager.SpawnRadarBlip(ship);
    }

    public void SpawnShip(ShipType type, Vector3 position, Quaternion rotation, string aiModule = "", bool hasRadarBlip = true)
    {
        GameObject ship;
        if (type == ShipType.Copperhead)
        {
            ship = (GameObject)Instantiate(humanFighterPrefabs[0]);
        }
        else
        {
            // Integer Random.Range excludes the upper bound, so the index covers every alien
            // prefab in the list.
            ship = (GameObject)Instantiate(alienFighterPrefabs[Random.Range(0, alienFighterPrefabs.Count)]);
        }
        // Parenting under transformsContainer is what lets Update count the ship, since it
        // iterates only that container's direct children.
        ship.transform.parent = transformsContainer;
        ship.transform.position = position;
        ship.transform.rotation = rotation;

        RegisterShip(ship, aiModule, hasRadarBlip);
    }

    void Start()
    {
        Screen.showCursor = false;
        Application.targetFrameRate=60;
        Debug.Log(HumanShipSelect.playerShip);
        foreach (GameObject cockpit in humanCockpits)
        {
            
            string COCK = HumanShipSelect.playerShip + " Cockpit";
			Debug.Log(COCK);
            // The tag lookups below depend on this cockpit having been instantiated first.
            if (string.Equals(cockpit.gameObject.name,COCK))
            {
                Instantiate(cockpit, Vector3.zero, Quaternion.identity);
            }
        }
        cockpit = GameObject.FindGameObjectWithTag("Cockpit").GetComponent<CockpitController>();
        radarManager = GameObject.FindGameObjectWithTag("RadarDisplay").GetComponent<RadarManager>();

        // Ships placed in the scene under the container get blips but no added AI.
        foreach (Transform t in transformsContainer)
        {
            RegisterShip(t.gameObject, string.Empty, true);
        }

        for (int i = 0; i < 3; ++i)
        {
            SpawnShip(ShipType.Copperhead, Camera.main.transform.position + Camera.main.transform.forward * 2000.0f, Camera.main.transform.rotation, "AlternateFriendlyAI");
        }

        
        
    }

    void Update()
    {
        // Enemies are direct children of transformsContainer that carry an AlternateAI component.
        int enemyCount = 0;
        foreach (Transform t in transformsContainer)
        {
            if (t.GetComponent<AlternateAI>())
                ++enemyCount;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            SpawnShip(ShipType.RandomAlien, Camera.main.transform.position + Camera.main.transform.forward * 250.0f, Camera.main.transform.rotation, "AlternateAI");
        }
        else if (Input.GetKeyDown(KeyCode.F10))
        {
            // The options menu opens only when the cockpit has no launchObj.
            if (!cockpit.launchObj)
            {
                Instantiate(optionsMenu);
                isPaused = true;
            }
        }
    	else if (Input.GetKeyDown(KeyCode.F12))
	    Application.CaptureScreenshot("screenshot"+Time.time+".png");
		else if (Input.GetKeyDown(KeyCode.Escape)){
            Application.Quit();
        }

        if (spawnEnemies)
        {
            // A negative nextWave means no wave is scheduled; once the field is empty the next
            // wave is set 20 seconds ahead. The first wave uses the initial value of 25 seconds
            // instead.
            if (enemyCount <= 0 && nextWave < 0.0f)
            {
                nextWave = Time.time + 20.0f;

            }
            // A wave also waits until 16 seconds after level load. Sizes run 3, 6, 12, 24, then
            // stay at 32; nextWave = -1 makes the next wave wait until the field is cleared.
            if (nextWave >= 0.0f && nextWave < Time.time && Time.timeSinceLevelLoad >= 16.0f)
            {
                for (int i = 0; i < waveSize; ++i)
                {
                    SpawnShip(ShipType.RandomAlien, Camera.main.transform.position + Camera.main.transform.up * 250.0f, Camera.main.transform.rotation, "AlternateAI");
                    
                }
                waveSize *= 2;
                if (waveSize > 32)
                    waveSize = 32;
                nextWave = -1.0f;
            }

            if (isPaused)
            {
                Time.timeScale = pauseTimeScale;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        // None gives intensity 0, one enemy gives 1, two or more give 2.
        if (enemyCount <= 0)
        {
            MusicManager.SetIntensity(0);
        }
        else if (enemyCount == 1)
        {
            MusicManager.SetIntensity(1);
            
        }
        else
        {
            MusicManager.SetIntensity(2);
        }

        
    }


}
