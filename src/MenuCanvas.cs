/*
 * Holds two inspector-set references: a menu object and a planet button.
 */
using UnityEngine;

public class MenuCanvas : MonoBehaviour
{
    [SerializeField] public MenuObject DefaultButtonToActivate;
    [SerializeField] public PlanetButton DefaultPlanetButtonToActivate;
}
