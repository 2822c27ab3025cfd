using UnityEngine;

/// <summary>
/// Base of the HUD panels (PestsController, WeaponsController). Each panel overrides Start and
/// calls base.Start() before its own setup.
/// </summary>
public class HUDBase : MonoBehaviour
{
    protected virtual void Start()
    {
    }
}
