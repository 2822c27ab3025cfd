/*
 * Shows end-of-game scores as bars and text. Start shows one bar per player whose colour isn't
 * white and finds the player with the most loot. It then checks whether every planet was cleared
 * and chooses the message, confetti and music from that. Update grows each bar and its loot count
 * along BarScaleCurve over BarScaleDuration seconds, and loads scene 1 when A on any of four pads
 * or Return is pressed. PlayerData is reset when this object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StatDisplay : MonoBehaviour
{
    //===================================================
    // Members
    //===================================================
    private float[] MoneyRatios = new float[4];
    /// <summary>
    /// Highest loot of any player; every bar is measured against it.
    /// </summary>
    private float MaxMoney;

    [TextArea(2, 5)]
    public string PlanetClearedText;
    [TextArea(2, 5)]
    public string AllDeadText;

    /// <summary>
    /// Needed UI Elements
    /// </summary>
    private StatBar[] StatBars;
    public Text MessageText;
    public Text WinningPlayerText;
    public GameObject Confetti;

    public string[] PlayerNames;

    /// <summary>
    /// Index of the player with the highest loot; on a tie the last such index wins, since later
    /// bars overwrite it.
    /// </summary>
    private int WinningPlayer;

    public AnimationCurve BarScaleCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public float BarScaleDuration = 3.0f;
    private float Timer;

    private float[] StartingMinYs = new float[4];


    void Start()
    {
        MaxMoney = Mathf.Max(PlayerData.Loot);

        StatBars = GetComponentsInChildren<StatBar>();
        int index = 0;
        // Bars are matched to players by their order among the children, so the child order must
        // follow player index.
        foreach (StatBar bar in StatBars)
        {
            bar.gameObject.SetActive(PlayerData.PlayerColors[index] != Color.white);

            if (!bar.gameObject.activeSelf)
            {
                index++;
                continue;
            }

            RectTransform theTransform = bar.transform as RectTransform;

            // One minus the player's share of the top score; when no one has any loot, every bar
            // gets 1.
            MoneyRatios[index] = MaxMoney > 0 ? 1 - (PlayerData.Loot[index] / MaxMoney) : 1;

            if (PlayerData.Loot[index] == MaxMoney)
            {
                WinningPlayer = index;
            }

            theTransform.offsetMin = new Vector2(0, 0);
            theTransform.offsetMax = new Vector2(0, theTransform.rect.yMin * 2);

            index++;
        }

        bool allCleared = true;

        // Error checking, this is probably because the scene is running directly and was not started from the multiplayer manager
        if (PlanetData.planetObjects != null)
        {
            for (int i = 0; i < PlanetData.planetObjects.Count; i++)
            {
                if (!PlanetData.planetsCleared[i])
                {
                    allCleared = false;
                    break;
                }
            }
        }

        // Confetti shows only when every planet was cleared; if PlanetData has no planet list,
        // allCleared stays true.
        Confetti.SetActive(allCleared);

        GameObject.FindObjectOfType<EndGamePlayer>().SetUpPlayer(WinningPlayer, allCleared);

        if (allCleared)
        {
            MessageText.text = PlanetClearedText;
            WinningPlayerText.text = PlayerNames[WinningPlayer] + " wins!";
            AkSoundEngine.PostEvent("Play_VictoryMusic", GlobalEmitter.emitter);
        }
        else
        {
            MessageText.text = AllDeadText;
            WinningPlayerText.text = PlayerNames[WinningPlayer] + " at least tried though!";
            AkSoundEngine.PostEvent("Play_LossMusic", GlobalEmitter.emitter);
        }

        AkSoundEngine.PostEvent("Play_FreqSweepSaw", GlobalEmitter.emitter);
    }

    void Update()
    {
        bool aPressed = false;
        for (int i = 0; i < 4; i++)
        {
            if (GamePadInput.GetInputActive(i, GamePadButton.A))
            {
                aPressed = true;
                break;
            }
        }

        if (aPressed || Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene(1);
        }

        Timer += Time.deltaTime;

        int index = 0;
        foreach (StatBar bar in StatBars)
        {
            RectTransform theTransform = bar.transform as RectTransform;

            float height = theTransform.offsetMax.y;

            // Rises from 0 to 1 along the curve as Timer reaches BarScaleDuration.
            float scaleAmount = BarScaleCurve.Evaluate(Timer / BarScaleDuration);

            MoneyRatios[index] = MaxMoney > 0 ? 1 - (PlayerData.Loot[index] / MaxMoney) * scaleAmount : 1;
            theTransform.GetChild(0).GetComponent<Text>().text = Mathf.FloorToInt(PlayerData.Loot[index] * scaleAmount) + "¢";
            // Example: loot of 50 against a top score of 100, at full scale, gives a ratio of 0.5
            // and an offset of -150; the top player's bar reaches 0.
            height = -300 * MoneyRatios[index];

            theTransform.offsetMax = new Vector2(0, height);

            index++;
        }
    }

    void OnDestroy()
    {
        PlayerData.Reset();
    }
}
