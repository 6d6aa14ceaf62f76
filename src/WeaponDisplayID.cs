/*
 * Holds a weapon number and a type label, and both update methods are empty.
 */
using UnityEngine;

public class WeaponDisplayID : MonoBehaviour
{
    public int weaponID;
    public string weaponType;

    void Start()
    {
    }

    void Update()
    {
    }
}
