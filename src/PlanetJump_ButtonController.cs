/*
 * Gives a planet button its hover feedback. Awake finds the child parts and hides the highlight
 * and the name. It then sets the threat ring sprite, the upper-case name and each player icon's
 * visibility from that icon's PlayerIconController. Last, it starts iTween rotations on the
 * highlight and the threat ring and pauses them at once. Pointer enter fades both in and resumes
 * the rotations. Pointer exit fades them out, pauses the rotations and plays a short reset spin.
 * OnSelect does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlanetJump_ButtonController : MonoBehaviour, ISelectHandler, IPointerEnterHandler, IPointerExitHandler {

    Button PlanetButton;
    [SerializeField] GameObject ButtonHighlight;
    [SerializeField] string TextToNamePlanet;
    GameObject PlanetName;
    GameObject ThreatRing;
    GameObject ThreatLevelRing;
    /// <summary>
    /// Indexed by the clamped threat level, so it needs at least five entries for levels of 4 and
    /// above.
    /// </summary>
    [SerializeField] Sprite[] ThreatRingSprites;
    [SerializeField] int ThreatLevel;

    float AnimationHighlightSpeed = 60f;

    Color FadeOutColor = new Color(0f, 0f, 0f, 30f / 255f);
    Color White = new Color(1, 1, 1, 1);

    // Get Player Markers
    GameObject P1;
    GameObject P2;
    GameObject P3;
    GameObject P4;
    GameObject[] PlayerIcons;

	public void OnSelect(BaseEventData eventData){
	}

	public void OnPointerEnter(PointerEventData eventData){
		ButtonHighlight.GetComponent<Image>().CrossFadeAlpha(1f, 0.25f, false);
		PlanetName.GetComponent<Text>().CrossFadeAlpha(1f, 0.25f, false);
        iTween.Resume(ButtonHighlight);
        iTween.Resume(ThreatLevelRing);
	}

	public void OnPointerExit(PointerEventData eventData){
		ButtonHighlight.GetComponent<Image>().CrossFadeAlpha(0f, 0.25f, false);
		PlanetName.GetComponent<Text>().CrossFadeAlpha(0f, 0.25f, false);
        iTween.Pause(ButtonHighlight);
        iTween.Pause(ThreatLevelRing);
		// RotateFrom by -360 degrees over 0.25 s spins each object one full turn that ends at its
		// current rotation.
		AnimateResetRotation(ButtonHighlight);
        AnimateResetRotation(ThreatLevelRing);
	}

	void Awake () {
		GetButtonParts();
		FadeButton();

		// GetButtonParts must run first, because this and the calls below use the ring, name and
		// icon references it fills.
		SetThreatLevel(ThreatLevel);
		SetPlanetName(TextToNamePlanet);
		SetPlayerIconOnPlanet(1, this.P1.GetComponent<PlayerIconController>().IsPlayerOnPlanet);
		SetPlayerIconOnPlanet(2, this.P2.GetComponent<PlayerIconController>().IsPlayerOnPlanet);
		SetPlayerIconOnPlanet(3, this.P3.GetComponent<PlayerIconController>().IsPlayerOnPlanet);
		SetPlayerIconOnPlanet(4, this.P4.GetComponent<PlayerIconController>().IsPlayerOnPlanet);

		// The rotations are created here and paused straight away, so hovering resumes them from
		// wherever they stopped.
		AnimateRotate(ButtonHighlight);
        AnimateRotate(ThreatLevelRing);
		iTween.Pause(ButtonHighlight);
        iTween.Pause(ThreatLevelRing);
	}

    private void GetButtonParts(){
        // Get components
        this.PlanetButton = this.gameObject.GetComponent<Button>();
        this.ThreatLevelRing = this.gameObject.transform.Find("ThreatLevelRing").gameObject;
        this.PlanetName = this.gameObject.transform.Find("PlanetName").gameObject;

		this.P1 = this.gameObject.transform.Find("Player1_Icon").gameObject;
		this.P2 = this.gameObject.transform.Find("Player2_Icon").gameObject;
		this.P3 = this.gameObject.transform.Find("Player3_Icon").gameObject;
		this.P4 = this.gameObject.transform.Find("Player4_Icon").gameObject;
		this.PlayerIcons = new GameObject[] { P1, P2, P3, P4 };

        // An empty or null name is logged and replaced with a placeholder before SetPlanetName
        // runs ToUpper on it.
        if(string.IsNullOrEmpty(TextToNamePlanet)){
            Debug.LogError(this.gameObject + " has not been given a name, please type a name in: TextToNamePlanet");
            TextToNamePlanet = "NAME THIS PLANET!";
        }
	}

    private void SetThreatLevel(int threatLevel_){
        // Levels of 5 or more clamp to 4, so 7 uses sprite 4; levels below 5 are used as given.
        if(threatLevel_ >= 5){
            threatLevel_ = 4;
        }
        this.ThreatLevelRing.GetComponent<Image>().sprite = this.ThreatRingSprites[threatLevel_];
    }

    private void SetPlanetName(string name_){
        name_ = name_.ToUpper();
        this.PlanetName.GetComponent<Text>().text = name_;
    }

    private void SetPlayerIconOnPlanet(int playerNumber_, bool isOnPlanet_){
        // Player numbers 1 to 4 become zero-based indices, so player 1 uses PlayerIcons[0].
        playerNumber_--;
        this.PlayerIcons[playerNumber_].SetActive(isOnPlanet_);

    }

    public void FadeButton(){ // used for mouse/cursor hover only
        // Set all colors to 0
        ButtonHighlight.GetComponent<Image>().CrossFadeAlpha(0, 0.05f, false);
        PlanetName.GetComponent<Text>().CrossFadeAlpha(0, 0.05f, false);
    }

    private void AnimateRotate(GameObject obj_)
    {
        // Spins linearly about z at AnimationHighlightSpeed. iTween counts RotateBy amounts in
        // full turns, so this is 100 turns.
        iTween.RotateBy(obj_, iTween.Hash("name", "AnimateResetRotation", "speed", AnimationHighlightSpeed, "easetype", "linear", "amount", new Vector3(0, 0, 100f)));

    }

    private void AnimateResetRotation(GameObject obj_){
        iTween.RotateFrom(obj_, iTween.Hash("name", "AnimateResetRotation", "time", 0.25f, "easetype", "linear", "rotation", new Vector3(0, 0, -360f)));
    }
} // EOC
