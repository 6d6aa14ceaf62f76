/*
 * Gives an object a health pool. Every physics step that a collider tagged Weapon overlaps its
 * trigger, health falls by that projectile's damage. Update spawns the explosion and removes the
 * object once health is zero or below.
 */
using UnityEngine;
public class TargetControl : MonoBehaviour
{
    public float health;
    public GameObject explosionPrefab;

    void Start()
    {
    }

    void OnTriggerStay(Collider other)
    {
        {
            ProjectileController projectile = (ProjectileController)other.gameObject.GetComponent("ProjectileController");
            if (other.CompareTag("Weapon"))
            {
                health -= projectile.damage;
                // Non-beam projectiles are removed after one hit, while beams stay and keep
                // dealing damage each step.
                if (projectile.projectileType != ProjectileController.ProjectileType.Beam)
                {
                    Destroy(other.gameObject);
                }
            }
        }
    }

    void Update()
    {
        if (health <= 0)
        {
            Instantiate(explosionPrefab, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
