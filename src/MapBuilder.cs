using UnityEngine;

public class MapBuilder : MonoBehaviour
{
    public GameObject cockpitPrefab;
    public GameObject shipPrefab;
    public GameObject projectilePrefab;

    /// <summary>
    /// Every Behaviour and renderer in the level is disabled, then a server object and a bare
    /// camera are added.
    /// </summary>
    private void BuildServerScene()
    {
        //Disable all content in the level
        GameObject[] stuffInLevel = (GameObject[])FindObjectsOfType(typeof(GameObject));

        foreach (GameObject obj in stuffInLevel)
        {
            //Disable all scripts		
            Behaviour[] comp = obj.GetComponents<Behaviour>();
            foreach (Behaviour c in comp)
            {
                c.enabled = false;
            }

            //Disable all meshes
            if (obj.renderer)
            {
                obj.renderer.enabled = false;
            }
        }

        //Create server object
        GameObject serverObj = new GameObject("Server");
		// Created after the loop, so the server and camera stay enabled.
		serverObj.AddComponent<MPServer>();

        //Setup camera so this client can see what's going on
        GameObject cameraObj = new GameObject("Camera");
        Camera c2 = cameraObj.AddComponent<Camera>();
        c2.tag = "MainCamera";
        cameraObj.AddComponent<GUILayer>();
    }

    private void BuildClientScene()
    {
        //Instantiate the global animated textures
        GameObject globalAnimatedTexture = (GameObject)Instantiate(Resources.Load("FX/Global_Animated_Textures"));
        // The ship container below must keep its exact name, since MPObserverCamera looks it up by
        // name.
        globalAnimatedTexture.name = "Global Animated Textures";

        //Create object to store ships
        new GameObject("Ship Container");

        //Create the client instance.
        GameObject clientObject = new GameObject("Client");
        // The prefabs are set here, before MPClient's Start runs on a later frame.
        MPClient client = clientObject.AddComponent<MPClient>();
        client.cockpitPrefab = cockpitPrefab;
        client.shipPrefab = shipPrefab;
        client.projectilePrefab = projectilePrefab;
    }

    // Builds the level for server/clients
    private void Awake()
    {
        //Setup the server/client
        if (Network.isServer)
        {
            // Runs after the level load; the queue the lobby paused on connect resumes only once
            // the scene is built.
            BuildServerScene();
        }
        else if (Network.isClient)
        {
            BuildClientScene();
        }

        //Turn on the message queue for receiving network messages and RPCs
        Network.isMessageQueueRunning = true;

        //Delete this object we don't need it anymore
        Destroy(gameObject);
    }
}
