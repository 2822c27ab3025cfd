/*
 * Binds a player object to its index, shares its colour and registers it for planet-cleared
 * notifications. Start wires the index into PlayerInput and PlayerData; PlanetChange moves the
 * planet subscription from the current planet to the new one.
 */
using XInputDotNetPure;
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    public int PlayerIndex;

    public SkinnedMeshRenderer MeshRenderer;
    public MeshRenderer ShipMeshRender;
    public MeshRenderer DomeMeshRender;
    
    /// <summary>
    /// A value of -1 means no planet has been entered yet.
    /// </summary>
    int CurrentPlanetID = -1;
    
    PlanetClearedText PlanetClearedText;

    void Start()
    {
        PlanetClearedText = GetComponent<PlayerHud>().HudObject.Find("PlanetClearedText").GetComponent<PlanetClearedText>();
        GetComponent<PlayerInput>().PlayerIndex = (XInputDotNetPure.PlayerIndex)PlayerIndex;
        GetComponent<PlayerInput>().PlayerIndexSet = true;
        PlayerData.Players[PlayerIndex] = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Minus) && PlayerIndex == 2)
        {
            GetComponent<Health>().DecreaseHealth(10);
        }

        // Material slot 2 is sent as the primary colour every frame, with alpha forced to 1.
        Color NewColor = MeshRenderer.materials[2].color;
        NewColor.a = 1;
        PlayerData.SetInfo(PlayerIndex, PlayerData.ColorValues.PrimaryColor, NewColor);
    }

    public void PlanetChange(int planetID)
    {
        if (CurrentPlanetID != -1)
        {
            PlanetData.UnsubscribeFromPlanetCleared(CurrentPlanetID, PlanetClearedText.Play);
            PlanetData.SetPlayerPlanet(CurrentPlanetID, planetID, PlayerIndex);
            PlayerData.SetPlanet(PlayerIndex, planetID);
        }
        else
        {
            // On the first change, planet 0 is passed as the previous planet and
            // PlayerData.SetPlanet is not called.
            PlanetData.SetPlayerPlanet(0, planetID, PlayerIndex);
        }

        CurrentPlanetID = planetID;

        PlanetData.SubscribeToPlanetCleared(CurrentPlanetID, PlanetClearedText.Play);
    }
}
