/*
 * Spawns the set number of players at the scene's spawn points once the intro ends. Each player
 * gets colored materials, its own HUD clone and a camera rig, and the screen is shown whole or
 * split two, three or four ways. DalratoSaysYouCanStart drives the flow: it calls AddPlayer once
 * per player, which fills PlayerHuds and PlayersInWorld, and only then anchors those HUDs on the
 * canvas, so the layout step needs AddPlayer to have run first. Camera viewports are picked in
 * AddPlayer through SplitScreen, and the HUD anchors in SetCanvasProperties match them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages spawning players
/// Controls Split Screen Formations
/// </summary>
public class MultiplayerManager : MonoBehaviour
{
    /// <summary>
    /// Number of players spawned; set in the Inspector but replaced in Awake whenever
    /// DesiredPlayerCount is not -1.
    /// </summary>
    [SerializeField]
    private int PlayerCount;
    public GameObject PlayerPrefab;
    public Material PlayerBodyMaterial;
    public Material[] PlayerBeltMaterials = new Material[4];
    public Material[] PlayerHelmetMaterials = new Material[4];
    [SerializeField]
    private Object CameraManagerPrefab;
    private SpawnPoint[] SpawnPoints;
    [SerializeField]
    private Object PlayerHudObject;

    [SerializeField,Header("The Introduction Stuff")]
    private GameObject IntroStuff;
    [SerializeField]
    private float IntroductionDuration;
    public static float StartGameDelay;

    /// <summary>
    /// Players spawned so far; its Count before each Add is the new player's HUD slot, and after
    /// the Add it is the 1-based position that picks the camera viewport.
    /// </summary>
    private List<GameObject> PlayersInWorld = new List<GameObject>();
    /// <summary>
    /// Four HUD slots, filled by AddPlayer in spawn order and later placed on the canvas by
    /// SetCanvasProperties.
    /// </summary>
    private RectTransform[] PlayerHuds = new RectTransform[4];

    public void Awake()
    {
        StartGameDelay = IntroductionDuration;

        if (DesiredPlayerCount != -1)
        {
            PlayerCount = DesiredPlayerCount;
        }
    }

    /// <summary>
    /// Static so other code can set it before Awake runs; -1 means no count was requested.
    /// </summary>
    public static int DesiredPlayerCount = -1;

    public void DalratoSaysYouCanStart()
    {
        Destroy(IntroStuff);

        //we should know how many players there are...
        //find all spawn points in level return array
        SpawnPoints = FindObjectsOfType<SpawnPoint>();

        for (int i = 0; i < PlayerCount; i++)
        {
            AddPlayer();
        }

        // Anchors are screen fractions (x min, x max, y min, y max) that match each camera's
        // SplitScreen area; with 3 players, HUD 0 takes the top middle (0.25–0.75 by 0.5–1) and
        // HUDs 1 and 2 the lower left and right quarters.
        switch (PlayerCount)
        {
            case 2:
                SetCanvasProperties(0, 0.25f, 0.75f, 0.5f, 1);
                SetCanvasProperties(1, 0.25f, 0.75f, 0, 0.5f);
                break;
            case 3:
                SetCanvasProperties(0, 0.25f, 0.75f, 0.5f, 1);
                SetCanvasProperties(1, 0, 0.5f, 0, 0.5f);
                SetCanvasProperties(2, 0.5f, 1, 0, 0.5f);
                break;
            case 4:
                SetCanvasProperties(0, 0, 0.5f, 0.5f, 1);
                SetCanvasProperties(1, 0.5f, 1, 0.5f, 1);
                SetCanvasProperties(2, 0, 0.5f, 0, 0.5f);
                SetCanvasProperties(3, 0.5f, 1, 0, 0.5f);
                break;
            // One player, or any count without its own case, gets the whole canvas.
            default:
                SetCanvasProperties(0, 0f, 1, 0, 1);
                break;
        }

        ((GameObject)PlayerHudObject).SetActive(false);

        foreach (EnemyInput ei in FindObjectsOfType<EnemyInput>())
        {
            ei.Start();
        }

        foreach (FinalSM f in FindObjectsOfType<FinalSM>())
        {
            f.InitPlayers();
        }
    }

    /// <summary>
    /// Reparents the HUD under the first Canvas among this object's children, keeping its world
    /// position, then stretches it over the anchor box; offsetMin of zero pins the lower left
    /// corner to the anchors and offsetMax of (1,1) puts the upper right corner one unit beyond
    /// them.
    /// </summary>
    private void SetCanvasProperties(int playerIndex, float Xmin, float Xmax, float Ymin, float Ymax)
    {
        //get the canvas itself, set is as it's parent
        PlayerHuds[playerIndex].SetParent(GetComponentInChildren<Canvas>().gameObject.transform, true);

        //set the properties of th hud
        PlayerHuds[playerIndex].anchorMin = new Vector2(Xmin, Ymin);
        PlayerHuds[playerIndex].anchorMax = new Vector2(Xmax, Ymax);
        PlayerHuds[playerIndex].offsetMin = new Vector2(0, 0);
        PlayerHuds[playerIndex].offsetMax = new Vector2(1, 1);
    }

    //adding players to the game
    private void AddPlayer()
    {
        // Spawn points are reused in turn when players outnumber them: with 2 spawn points the
        // third player (Count 2) gets index 2 % 2 = 0.
        int spawnIndex = PlayersInWorld.Count % SpawnPoints.Length;

        Transform spawn = SpawnPoints[spawnIndex].transform;

        GameObject actualPlayerObject = PlayerPrefab;

        // Spawn Player
        GameObject newPlayer = Instantiate(actualPlayerObject, spawn.position, spawn.rotation) as GameObject;

        // Change Player Variables
        Player playerComponent = newPlayer.GetComponent<Player>();
        // The spawn index is both the player index and the material index, while the HUD slot
        // comes from PlayersInWorld.Count, so the two differ when spawn points are reused.
        playerComponent.PlayerIndex = spawnIndex;

        // Change Player Materials
        playerComponent.MeshRenderer.materials = new Material[] { PlayerBodyMaterial, PlayerBodyMaterial, PlayerHelmetMaterials[spawnIndex], PlayerBeltMaterials[spawnIndex] };

        playerComponent.ShipMeshRender.materials = new Material[] { PlayerBodyMaterial, PlayerBeltMaterials[spawnIndex] };

        playerComponent.DomeMeshRender.material = PlayerHelmetMaterials[spawnIndex];

        //need to make an empty hud guy
        if (PlayerHuds[PlayersInWorld.Count] == null)
        {
            PlayerHuds[PlayersInWorld.Count] = ((GameObject)Instantiate(PlayerHudObject)).GetComponent<RectTransform>();
            PlayerHuds[PlayersInWorld.Count].gameObject.SetActive(true);
        }

        HUDController hud = PlayerHuds[PlayersInWorld.Count].GetComponent<HUDController>();
        hud.PlayerIndex = PlayersInWorld.Count;
        newPlayer.GetComponent<PlayerHud>().HudObject = PlayerHuds[PlayersInWorld.Count];

        // Add Player to Players List
        PlayersInWorld.Add(newPlayer);

        // Spawn Camera
        GameObject newCameraManagerObject = (GameObject) Instantiate(CameraManagerPrefab, spawn.position - spawn.forward * 5f + spawn.up * 8f, spawn.rotation);
        // Add Player as Target
        CameraManager newCameraManager = newCameraManagerObject.GetComponent<CameraManager>();
        // The rig was placed 5 units behind and 8 above the spawn point; its only target is this
        // player.
        newCameraManager.Targets = new Transform[] { newPlayer.transform };

        //this will be a refrence to the player's camera
        GameObject cam = newCameraManager.Camera;

        // PlayersInWorld already holds this player, so Count is 1-based here: with 4 players the
        // first gets TopLeft, then TopRight, BottomLeft and BottomRight, matching HUD anchors 0 to
        // 3.
        switch (PlayerCount)
        {
            case 2:
                if (PlayersInWorld.Count == 1)
                {
                    cam.GetComponent<SplitScreen>().ScreenPosition = SplitScreen.Position.Top;
                }
                else
                {
                    cam.GetComponent<SplitScreen>().ScreenPosition = SplitScreen.Position.Bottom;
                }
                break;
            case 3:
                if (PlayersInWorld.Count == 1)
                {
                    cam.GetComponent<SplitScreen>().ScreenPosition = SplitScreen.Position.Top;
                }
                else if (PlayersInWorld.Count == 2)
                {
                    cam.GetComponent<SplitScreen>().ScreenPosition = SplitScreen.Position.BottomLeft;
                }
                else
                {
                    cam.GetComponent<SplitScreen>().ScreenPosition = SplitScreen.Position.BottomRight;
                }
                break;
            case 4:
                if (PlayersInWorld.Count == 1)
                {
                    cam.GetComponent<SplitScreen>().ScreenPosition = SplitScreen.Position.TopLeft;
                }
                else if (PlayersInWorld.Count == 2)
                {
                    cam.GetComponent<SplitScreen>().ScreenPosition = SplitScreen.Position.TopRight;
                }
                else if (PlayersInWorld.Count == 3)
                {
                    cam.GetComponent<SplitScreen>().ScreenPosition = SplitScreen.Position.BottomLeft;
                }
                else
                {
                    cam.GetComponent<SplitScreen>().ScreenPosition = SplitScreen.Position.BottomRight;
                }
                break;
            default:
                cam.GetComponent<SplitScreen>().ScreenPosition = SplitScreen.Position.Full;
                break;
        }

        // Add Player Camera to Spawned Player
        newPlayer.GetComponent<CameraTarget>().CameraManager = newCameraManager;

        //attach spawn point planet to player respect gravity component
        newPlayer.GetComponent<RespectPlanet>().Planet = spawn.GetComponent<SpawnPoint>().Planet;
    }

    private void Update()
    {
    }
}
