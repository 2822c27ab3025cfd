/*
 * Inspector flag that PlanetJump_ButtonController reads to show or hide this icon.
 */
using UnityEngine;

public class PlayerIconController : MonoBehaviour {

    [SerializeField] public bool IsPlayerOnPlanet = false;
}
