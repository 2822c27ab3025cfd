/*
 * Shows the game-over panel once the player object is gone: plays a scream, frees the cursor,
 * selects the main menu button and reports the loot total. Update checks every frame, and EndGame
 * runs once because the panel it shows is what Update's guard tests. RestartLevel and
 * DisplayMainMenuConfirmation serve the panel's buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameEnd : MonoBehaviour
{
    [SerializeField]
    GameObject Player;
    [SerializeField]
    public GameObject EndGameObject;
    [SerializeField]
    public GameObject MainMenuButton;
    [SerializeField]
    public GameObject MainMenuConfirmation;
    [SerializeField]
    public GameObject NoButton;

    public GameObject EventSystemObj;

    [SerializeField]
    Player1Data PlayerData;

    [SerializeField]
    private Text LootAmountText;

    private AudioClip scream;
    private AudioSource audio;
    void Start()
    {
        // The panel must start hidden, since Update treats a visible panel as the game having
        // already ended.
        EndGameObject.SetActive(false);
        EventSystemObj = FindObjectOfType<EventSystem>().gameObject;
        // add audio source and audio clip
        scream = (AudioClip)Resources.Load("Sounds/sfx/player/scream", typeof(AudioClip));
        audio = gameObject.AddComponent<AudioSource>();

    }

    void Update()
    {
        // A destroyed Player compares equal to null in Unity, so destroying it triggers the end
        // screen.
        if(Player == null)
        {
            if(!(EndGameObject.activeInHierarchy))
            {
                EndGame();
            }
        }
    }

    void EndGame()
    {

        audio.clip = scream;
        audio.PlayOneShot(audio.clip, 0.6f);
        EndGameObject.SetActive(true);
        EventSystemObj.GetComponent<EventSystem>().SetSelectedGameObject(MainMenuButton);
        DisplayMouseCursor(true);

        // Zero loot gets its own message, while 5 loot gives "You collected 5 loot!".
        if (PlayerData.Loot == 0)
        {
            LootAmountText.text = "Wow. You didn't collect any loot...";
        }
        else
        {
            LootAmountText.text = "You collected " + PlayerData.Loot + " loot!";
        }
    }

    void DisplayMouseCursor(bool mouseShouldDisplay)
    {
        if(mouseShouldDisplay)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
    }

    public void RestartLevel()
    {
        CreateObjectsOnDestroy[] savers = FindObjectsOfType<CreateObjectsOnDestroy>();

        //Load
        foreach(CreateObjectsOnDestroy here in savers)
        {
            here.OnLoadingScene();
        }
        // Reloads the current scene by index after each CreateObjectsOnDestroy has had its
        // OnLoadingScene call.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void DisplayMainMenuConfirmation(bool enable_)
    {
        // Opening the dialog selects No by default, and closing it returns selection to the main
        // menu button.
        EventSystemObj.GetComponent<EventSystem>().SetSelectedGameObject(NoButton);
        MainMenuConfirmation.SetActive(enable_);
        if (enable_ == false)
        {
            EventSystemObj.GetComponent<EventSystem>().SetSelectedGameObject(MainMenuButton);
        }

    }
}
