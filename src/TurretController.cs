/*
 * At start, paints the turret body and its barrel with the same texture,
 * turretTextures[textureUsed], so the index must lie inside the list; Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
public class TurretController : MonoBehaviour
{
    public List<Texture2D> turretTextures;
    public int textureUsed;
    public GameObject barrel;
    public float swingAngle;
    public float pitchAngle;


    void Start()
    {
        gameObject.renderer.material.mainTexture = turretTextures[textureUsed];
        barrel.renderer.material.mainTexture = turretTextures[textureUsed];
    }

    void Update()
    {
    }
}
