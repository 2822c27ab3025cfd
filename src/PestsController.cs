using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD bar showing the current planet's remaining pests; its range comes from maximumPests and its
/// fill colour from the inspector colours.
/// </summary>
public class PestsController : HUDBase
{
    #region Editor Fields.

    /// ===================================================================
    [Header("PESTS")]

    /// -------------------------------------------------------------------

    /// <summary>
    /// Slider GameObject that shows the remaining planet pests of current planet.
    ///</summary>
    [SerializeField] private GameObject pestSlider_obj;

    /// <summary>
    /// Reference to the Pests Slider Component within the Pests Slider's Background GameObject.
    ///</summary> 
    private Slider pestSlider_slider;

    /// <summary>
    /// Reference to the Pests Slider's Background GameObject.
    ///</summary> 
    private Image pestSlider_background;
    
    /// <summary>
    /// Reference to the Pests Slider's Fill GameObject.
    ///</summary> 
    private Image pestSlider_fill;

    /// <summary>
    /// Current planet's initial pest count.
    ///</summary> 
    private int maximumPests;

    /// <summary>
    /// Pest slider's color when there is still a full amount of pests to control.
    ///</summary> 
    [SerializeField] private Color color_full;

    /// <summary>
    /// Pest slider's color when there is still a small amount of pests to control.
    ///</summary> 
    [SerializeField] private Color color_low;

    #endregion
    #region Animations Fields.

    /// ===================================================================
    [Header("ANIMATIONS")]

    /// -------------------------------------------------------------------

    [SerializeField] UIAnimationBase InitializeAnimation; 
    [SerializeField] UIAnimationBase PestSliderAnimation; 


    #endregion

    #region Monobehavior Functions.

    /// <summary> 
    /// Initial references to developer sets after script has initialized.
    /// </summary> 
    private void Awake()
    {
        // Children are found by name, so the hierarchy needs "PestsSlider" with "Background" and
        // "Fill Area/Fill" under it. Otherwise the chained calls throw. This replaces any
        // inspector value of pestSlider_obj.
        pestSlider_obj = transform.Find("PestsSlider").gameObject;
        pestSlider_background = pestSlider_obj.transform.Find("Background").GetComponent<Image>();
        pestSlider_fill = pestSlider_obj.transform.Find("Fill Area/Fill").GetComponent<Image>();
        pestSlider_slider = pestSlider_obj.GetComponent<Slider>();
    }

    /// <summary> 
    /// Initial references to the system sets if applicable. This occurs after Awake.
    /// </summary> 
    protected override void Start()
    {
        // Awake has already filled the slider references, so the range and colour can be set here.
        base.Start();
        SetMaximumPestsOnPlanet();
        UpdatePestSliderColor(color_full);
    }

    #endregion
    #region General UPDATE Functions.

    /// <summary>
    /// Sets maximum pest number prior to starting planet's combat section.
    ///</summary>
    public void SetMaximumPestsOnPlanet()
    {
        maximumPests = (int)PlanetData.TotalEnemies(PlayerData.GetPlanet(GetComponentInParent<HUDController>().PlayerIndex));
        // A count of zero falls back to a maximum of 10 so the slider keeps a nonzero range.
        if(maximumPests == 0) { pestSlider_slider.maxValue = 10f; }
        else { pestSlider_slider.maxValue = maximumPests; }
    }

    /// <summary>
    /// Sets pest slider's fill color to the given color.
    ///</summary>
    public void UpdatePestSliderColor(Color _color)
    {
        // Only the fill image is recoloured; the background keeps its own colour.
        pestSlider_fill.color = _color; 
    }

    /// <summary>
    /// Updates pest slider's value to display the new number of pests remaining.
    ///</summary>
    public void UpdatePestSliderValue(int _currentPestsLeft)
    {
        // The Slider clamps to its range, so with maxValue 10 a count of 15 shows as full and a
        // negative count shows as empty.
        pestSlider_slider.value = _currentPestsLeft; 
    }


    /// <summary>
    /// Animate sequence of initialization starting to load.
    ///</summary>
    private void Animate_Initialize()
    {
        Debug.Log("Animate_Initialize");
    }

    /// <summary>
    /// Animate sequence of Pest Slider starting to load.
    ///</summary>
    private void Animate_PestSlider()
    {
        Debug.Log("Animate_PestSlider");
    }

    #endregion
}
