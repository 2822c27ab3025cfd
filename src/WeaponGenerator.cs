using UnityEngine;

/// <summary>
/// Weapon generator component. WeaponV2 keeps a reference to one and calls nothing on it yet.
/// </summary>
public class WeaponGenerator : MonoBehaviour
{
}
