using UnityEngine;

public class ResetData : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
        // Resets planet and player data once, when this object starts.
        PlanetData.Reset( );
        PlayerData.Reset( );
	}

}
