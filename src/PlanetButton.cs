/*
 * Drives one planet tile in the jump menu. Start finds the child UI parts by fixed path names,
 * colours the planet from PlanetData.planetHues, subscribes to PlanetData for this PlanetIndex and
 * draws the starting pest count and player markers. After that, PlanetData callbacks refresh the
 * count and markers. OnActivate and OnDeactivate toggle the selection cursor and pass the scale
 * and fade work to PlanetButtonAnimations. OnSelected asks JumpMenu to jump to this planet.
 * Subscriptions are made only after every lookup, so callbacks find their target fields set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlanetButton : MonoBehaviour {

	public JumpMenu s_JumpMenu;
    /// <summary>
    /// Start replaces any inspector value here with the PlanetButtonAnimations on this same
    /// GameObject.
    /// </summary>
    [SerializeField] PlanetButtonAnimations s_PBAnimations;
    UIAnimations s_UIAnimation;

    bool isActive = false;
    
    CanvasGroup AllPlanetButtons;
    Image Planet;
    /// <summary>
    /// Indexes PlanetData.planetHues, PlanetData.PlayersOnPlanet and the PlanetData subscriptions,
    /// so it must be a valid planet index.
    /// </summary>
    public int PlanetIndex;
    Text PlanetName;
    
    /// <summary>
    /// Filled in P1 to P4 order, so slot n matches entry n of the bool array passed to
    /// UpdatePlayersOnPlanet.
    /// </summary>
    Image[] PlayerArray;
    Image P1;
    Image P2;
    Image P3;
    Image P4;

    [SerializeField] Image SelectedCursor;
    /// <summary>
    /// Captured in Start so that OnDeactivate can shrink the cursor back to its scene scale.
    /// </summary>
    public Vector3 SelectedCursorOriginalScale;
    Image PestIcon;
    Text PestAmount;

    [SerializeField] public PlanetButtonActions Action = PlanetButtonActions.JumpToPlanet;

    public Sprite Event_MeteorsSprite;
    public Sprite Event_RaidersSprite;
    public Image PlanetEventOverlay;

    //Animation variables
    [SerializeField] float ButtonAnimationTime = 0.25f;

    Color PlanetColor = new Color(1, 1, 1, 1);
    Color PlanetInactiveColor = new Color(0, 0, 0, 0.5f);
    public Color EventActiveColor = new Color(1, 1, 1, 1);
    public Color NoEventColor = new Color(1, 1, 1, 0);

    float ButtonActive_Alpha = 1f;
    float ButtonInactive_Alpha = 0.5f;

    Vector3 ActiveScale = new Vector3(0.65f, 0.65f, 1f);
    
    [SerializeField] public PlanetButton UpObject;
    [SerializeField] public PlanetButton DownObject;
    [SerializeField] public PlanetButton LeftObject;
    [SerializeField] public PlanetButton RightObject;

    public Vector3 Button_OriginalScale;


	void Start () {
        this.s_UIAnimation = this.GetComponent<UIAnimations>();
        this.s_PBAnimations = this.GetComponent<PlanetButtonAnimations>();
        this.isActive = false;

        this.AllPlanetButtons = this.transform.parent.gameObject.GetComponent<CanvasGroup>();

        this.Planet = this.gameObject.transform.Find("Planet").GetComponent<Image>();
        this.PlanetName = this.gameObject.transform.Find("PlanetName").GetComponent<Text>();
        this.SelectedCursor = this.gameObject.transform.Find("SelectedCursor").GetComponent<Image>();
        this.SelectedCursorOriginalScale = this.SelectedCursor.transform.localScale;

        this.P1 = this.gameObject.transform.Find("PlayerGroup/P1").GetComponent<Image>();
        this.P2 = this.gameObject.transform.Find("PlayerGroup/P2").GetComponent<Image>();
        this.P3 = this.gameObject.transform.Find("PlayerGroup/P3").GetComponent<Image>();
        this.P4 = this.gameObject.transform.Find("PlayerGroup/P4").GetComponent<Image>();
        this.PlayerArray = new Image[] { P1, P2, P3, P4 };

        this.PestIcon = this.gameObject.transform.Find("PestsGroup/PestIcon").GetComponent<Image>();
        this.PestAmount = this.gameObject.transform.Find("PestsGroup/PestAmount").GetComponent<Text>();

        // Hard-coded here, so any inspector value is replaced; OnDeactivate shrinks the button
        // back to this scale.
        this.Button_OriginalScale = new Vector3(0.51f, 0.51f, 0.51f);

        // Takes the hue from the table and uses full saturation and value, giving the brightest
        // colour of that hue.
        this.Planet.color = Color.HSVToRGB(PlanetData.planetHues[PlanetIndex], 1, 1);

        SetSubscriptions();
                
        // There is no earlier count at startup, so the current total is passed as both the new and
        // the old value.
        UpdatePests(PlanetData.TotalEnemies(PlanetIndex), PlanetData.TotalEnemies(PlanetIndex));
        UpdatePlayersOnPlanet(PlanetData.PlayersOnPlanet[PlanetIndex]);
    }

    void SetSubscriptions()
    {
        PlanetData.SubscribeToChanges(PlanetIndex, UpdatePests);
        PlanetData.SubscribeToPlayerChanges(PlanetIndex, UpdatePlayersOnPlanet);
    }

    public void OnActivate(){
        this.isActive = true;
        this.SelectedCursor.enabled = true;
        
        // Zoom and brighten the button
        s_PBAnimations.ButtonActive_Animation(this.gameObject);
        // Stops a fade that is still running from OnDeactivate, so the two fades do not fight over
        // the alpha.
        StopAllCoroutines();
        StartCoroutine(s_PBAnimations.ButtonActive_FadeAnimation(this.gameObject));
        s_PBAnimations.CursorActive_Animation(this.SelectedCursor.gameObject);
    }

    public void OnDeactivate(){
        this.isActive = false;
        this.SelectedCursor.enabled = false;
        
        // Shrink and darken the button
        if(this.gameObject != null){
            s_PBAnimations.ButtonInactive_Animation(this.gameObject, Button_OriginalScale);
            // Stops a fade that is still running from OnActivate before the fade-out starts.
            StopAllCoroutines();
            StartCoroutine(s_PBAnimations.ButtonInactive_FadeAnimation(this.gameObject));
            s_PBAnimations.CursorInactive_Animation(this.SelectedCursor.gameObject, SelectedCursorOriginalScale);
        }
    }

    public void OnSelected()
    {
        s_JumpMenu.JumpToPlanet(PlanetIndex);
    }

    /// <summary>
    /// Only the current count is shown. The cast truncates toward zero, so 3.7 displays as "3".
    /// </summary>
    public void UpdatePests(float currentPestCount_, float oldPestCount_)
    {
        this.PestAmount.text = ((int)currentPestCount_).ToString();
    }

    /// <summary>
    /// Entry i shows or hides marker i. An array with fewer than four entries leaves the remaining
    /// markers as they were; more than four would run past PlayerArray.
    /// </summary>
    public void UpdatePlayersOnPlanet(bool[] playersArray_)
    {
        int x = 0 ;
        foreach(bool isOnPlanet in playersArray_){
            PlayerArray[x].enabled = isOnPlanet;
            x++;
        }
    }

    public void UpdatePlanetEventOverlay(string eventType_){
        // Matching is case-sensitive. Any other string, null included, keeps the current sprite
        // and fades the overlay to NoEventColor, which is transparent by default.
        switch (eventType_)
        {
            case "meteors":
                this.PlanetEventOverlay.sprite = Event_MeteorsSprite;
                // Fades in over 0.25 s on scaled time. The last argument makes the alpha fade as
                // well as the RGB.
                this.PlanetEventOverlay.CrossFadeColor(EventActiveColor, 0.25f, false, true);
                break;
            case "radiers":
                this.PlanetEventOverlay.sprite = Event_RaidersSprite;
                this.PlanetEventOverlay.CrossFadeColor(EventActiveColor, 0.25f, false, true);
                break;
            default:
                this.PlanetEventOverlay.CrossFadeColor(NoEventColor, 0.25f, false, true);
                break;
        }
    }
} // EOC
