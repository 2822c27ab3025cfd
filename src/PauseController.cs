/*
 * Pauses and resumes the game on the Pause input: it freezes time, lowers audio, notifies
 * listeners through the MessageManager and slides menu panels with iTween. Start caches the child
 * panels and fixes the centre and off-screen positions. TogglePause flips the state, and
 * SwitchMenus swaps which submenu sits at the centre. Tweens and fades ignore timeScale, so they
 * still play while time is frozen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class PauseController : MonoBehaviour
{
    float AnimateTime = 0.2f;

    GameObject PauseMenu;
    EventSystem EventSystem;
    GameObject PauseCanvasTitle;
    GameObject PauseCanvasBackground;
    Vector3 CanvasExit;
    Vector3 CanvasCenter;
    /// <summary>
    /// Set on each toggle and cleared only when the Pause axis reads zero, so holding the button
    /// toggles once rather than every frame.
    /// </summary>
    bool IsPauseButtonInUse;
    bool IsGamePaused;
    GameObject CurrentMenu;

    void Start()
    {
        IsPauseButtonInUse = false;
        IsGamePaused = false;
        //GAME CANVAS CHANGES
        gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(1, 1);
        // Panels slide between this point, 300 units below the canvas start, and the start itself.
        CanvasExit = gameObject.transform.localPosition - new Vector3(0.0f, 300.0f, 0.0f);
        CanvasCenter = gameObject.transform.localPosition;
        //PAUSE MENU CHANGES
        PauseMenu = gameObject.transform.Find("PauseMenu").gameObject;
        EventSystem = GameObject.FindWithTag("EventSystem").gameObject.GetComponent<EventSystem>();
        PauseCanvasBackground = gameObject.transform.Find("Background").gameObject;
        PauseCanvasTitle = gameObject.transform.Find("MenuTitle").gameObject;

        // The game starts unpaused, with the menu hidden and the title and background faded to
        // zero alpha.
        PauseMenu.SetActive(false);
        AnimatePauseCanvasObjects(false);
    }

    void Update()
    {
        if (Input.GetAxisRaw("Pause") != 0)
        {
            TogglePause();
        }
        else
        {
            IsPauseButtonInUse = false;
        }

        // Cancel inside a submenu returns to the main pause menu.
        if (Input.GetAxisRaw("Cancel") != 0 && IsGamePaused && CurrentMenu != PauseMenu)
        {
            SwitchMenus("PauseMenu");
        }

    }

    public void TogglePause()
    {
        if (IsGamePaused == false)
        {
            if (!IsPauseButtonInUse)
            {
                // With timeScale at 0, scaled time stops; the tweens and fades pass
                // ignoretimescale so they keep moving.
                Time.timeScale = 0.0f;
                AudioListener.volume = 0.1f;
                // Sent on channel 0, so every registered function receives MESSAGE.Pause. A
                // GameObject tagged Manager with a MessageManager must exist.
                GameObject.FindWithTag("Manager").GetComponent<MessageManager>().SendMessage(MESSAGE.Pause, gameObject, new GenericData());
                IsGamePaused = true;
                IsPauseButtonInUse = true;
                TogglePauseMenu(IsGamePaused);
                AnimateIntoPosition(PauseMenu, CanvasCenter, AnimateTime);
                ToggleMouseCursor(IsGamePaused);
                AnimatePauseCanvasObjects(true);
                CurrentMenu = PauseMenu;
            }
        }
        else
        {
            if (!IsPauseButtonInUse)
            {
                Time.timeScale = 1.0f;
                AudioListener.volume = 1.0f;
                GameObject.FindWithTag("Manager").GetComponent<MessageManager>().SendMessage(MESSAGE.Unpause, gameObject, new GenericData());
                IsGamePaused = false;
                IsPauseButtonInUse = true;
                AnimateIntoPosition(PauseMenu, CanvasExit, AnimateTime);
                ToggleMouseCursor(IsGamePaused);
                AnimatePauseCanvasObjects(false);
                // Both the main pause menu and the current submenu slide out.
                AnimateIntoPosition(CurrentMenu, CanvasExit, AnimateTime);
                // Deactivation waits AnimateTime so the exit tween can play. timeScale is already
                // 1 here, so the scaled WaitForSeconds lasts that long in real time.
                StartCoroutine(DelayDeactvation(PauseMenu, AnimateTime));
                CurrentMenu = null;
                EventSystem.SetSelectedGameObject(null);
            }
        }
    }

    void ToggleMouseCursor(bool isMouseDisplayed_)
    {
        if (isMouseDisplayed_ == true)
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

    void TogglePauseMenu(bool pause_)
    {
        if (pause_)
        {
            PauseMenu.SetActive(true);
            EventSystem.SetSelectedGameObject(PauseMenu.transform.Find("Button_ResumeGame").gameObject);
        }
        else
        {
            PauseMenu.SetActive(false);
        }
    }

    public void SwitchMenus(string pauseMenuToSwitchTo_)
    {
        AnimateIntoPosition(CurrentMenu, CanvasExit, AnimateTime);
        // GameObject.Find matches by name among active objects only, so the target menu must be
        // active. It also needs a FirstButtonSelected component for the selection below.
        GameObject newMenu = GameObject.Find(pauseMenuToSwitchTo_).gameObject;
        CurrentMenu = newMenu;
        AnimateIntoPosition(newMenu, CanvasCenter, AnimateTime);
        EventSystem.SetSelectedGameObject(newMenu.GetComponent<FirstButtonSelected>().ButtonToSelectFirst);
    }

    void AnimatePauseCanvasObjects(bool isFadeIn_)
    {
        if (isFadeIn_)
        {
            PauseCanvasTitle.GetComponent<Text>().CrossFadeAlpha(1.0f, 0.2f, true);
            PauseCanvasBackground.gameObject.GetComponent<Image>().CrossFadeAlpha(0.8f, 0.2f, true);
        }
        else
        {
            // Fading out takes 0.001 s so the title and background vanish at once, while fading in
            // takes 0.2 s.
            PauseCanvasTitle.GetComponent<Text>().CrossFadeAlpha(0.0f, 0.001f, true);
            PauseCanvasBackground.gameObject.GetComponent<Image>().CrossFadeAlpha(0.0f, 0.001f, true);
        }
    }

    void AnimateIntoPosition(GameObject menu_, Vector3 pos_, float time_)
    {
        iTween.MoveTo(menu_, iTween.Hash("name", "AnimateIntoPosition", "position", pos_, "time", time_, "islocal", true, "easetype", "easeInOutQuad", "ignoretimescale", true));
    }

    IEnumerator DelayDeactvation(GameObject menu_, float delayTime_)
    {
        yield return new WaitForSeconds(delayTime_);
        menu_.SetActive(false);
    }
}
