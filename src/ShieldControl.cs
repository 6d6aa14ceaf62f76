using UnityEngine;

/// <summary>
/// Marks a shield hit effect the ship parents and scales to itself.
/// </summary>
public class ShieldControl : MonoBehaviour
{
}
