using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The planet-cleared message on a player's HUD, on the HUD child "PlanetClearedText". It is
/// hidden by turning off the graphics on this object and its children, so the object itself
/// stays active and keeps counting down.
/// </summary>
public class PlanetClearedText : MonoBehaviour
{
    [SerializeField]
    private string Message = "PLANET CLEARED!";
    [SerializeField]
    private float DisplayTime = 3.0f;

    private Graphic[] Graphics;
    private Text Text;
    private float TimeLeft;


    void Awake()
    {
        FindGraphics();
        Hide();
    }

    void Update()
    {
        if (TimeLeft <= 0.0f)
        {
            return;
        }

        TimeLeft -= Time.deltaTime;
        if (TimeLeft <= 0.0f)
        {
            Hide();
        }
    }

    /// <summary>
    /// Shows the message for DisplayTime seconds; a second call restarts the time.
    /// </summary>
    public void Play()
    {
        // Activating an inactive object runs Awake, which hides the graphics before they are
        // shown below.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        if (Graphics == null)
        {
            FindGraphics();
        }

        if (Text != null && !string.IsNullOrEmpty(Message))
        {
            Text.text = Message;
        }
        foreach (Graphic graphic in Graphics)
        {
            graphic.enabled = true;
        }

        TimeLeft = DisplayTime;
    }

    private void Hide()
    {
        TimeLeft = 0.0f;
        foreach (Graphic graphic in Graphics)
        {
            graphic.enabled = false;
        }
    }

    private void FindGraphics()
    {
        Graphics = GetComponentsInChildren<Graphic>();
        Text = GetComponentInChildren<Text>();
    }
}
