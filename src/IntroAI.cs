/*
 * Scripts one ship's intro fly-by: a random near-full throttle and roll at start, an afterburner
 * turn once its z drops below 75, then steering toward the main camera.
 */
using UnityEngine;

public class IntroAI : MonoBehaviour {
    ShipController ship;
    bool madeTurn;

    void Start()
    {
        ship = gameObject.GetComponent<ShipController>();
        ship.throttle = Random.Range(0.95f, 1.0f);
        ship.steering = new Vector3(0, 0, Random.Range(-1.0f, 1.0f));
    }

    void Update() {
        // madeTurn latches, so the turn and its random steering are chosen only once.
        if (!madeTurn)
        {
            if (gameObject.transform.position.z < 75)
            {
                ship.afterBurn = true;
                ship.steering = new Vector3(-1.0f, 0, Random.Range(-0.3f, 0.4f));
                madeTurn = true;
            }
        }

        if (madeTurn)
        {
            // While z stays above 85 this reruns every frame, so the destination keeps up with the
            // camera.
            if (gameObject.transform.position.z > 85)
            {
                ship.overRide = true;
                ship.destination = Camera.mainCamera.transform.position + Camera.mainCamera.transform.forward * 50;
                ship.throttle = 0.95f;
                ship.afterBurn = false;
            }
        }
    }
}
