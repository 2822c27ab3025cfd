/*
 * Holds a HUD Transform reference, public to scripts but hidden in the Inspector.
 */
using UnityEngine;


public class PlayerHud : MonoBehaviour 
{

    [HideInInspector]
    public Transform HudObject = null;

}
