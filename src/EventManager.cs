/*
 * Drives timed random events through seven stages: InitializeData builds the stage records, Start
 * subscribes to the game-end callback and enters stage 0, and Update counts down two timers each
 * frame. When the event timer runs out, RandomEvent picks an event by weight from the current
 * stage, and CallEvent applies it to a random uncleared planet, mostly by changing shared
 * PlanetData values and starting coroutines that undo or clear them later. When the stage timer
 * runs out, the next stage record is loaded, until the last stage, whose duration is infinite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// One stage: its index into EventStages, how long it lasts, the weighted events it can roll,
    /// and the seconds between rolls.
    /// </summary>
    private struct EventData
    {
        public EventData(int id, float duration, List<EventPair> possibleEvents, float frequency, int difficulty)
        {
            ID = id;
            Duration = duration;
            PossibleEvents = possibleEvents;
            TimeBetweenEvents = frequency;
            Difficulty = difficulty;
        }

        public int ID;
        public float Duration;
        public List<EventPair> PossibleEvents;
        public float TimeBetweenEvents;
        public int Difficulty;
    }

    /// <summary>
    /// An event type and its relative weight; an entry's chance is its weight divided by the
    /// stage's weight total.
    /// </summary>
    private struct EventPair
    {
        public EventPair(EVENTS id, int weight)
        {
            ID = id;
            Weight = weight;
        }

        public EVENTS ID;
        public int Weight;
    }

    [Header("Time Info")]
    public float TimeElapsed;
    public float TimeTillNextEvent;
    public float TimeTillNextStage;
    private EventData CurrentStage;

    [Header("Event Necessaries")]
    public GameObject MeteorsEvent;

    [HideInInspector]
    private List<EventData> EventStages;

    /// <summary>
    /// Serialized with no default, so it stays 0 unless set in the Inspector.
    /// </summary>
    [SerializeField]
    private int StageMidLateDifficulty;

    [SerializeField]
    [Header("Start Stage Parameters")]
    private float StageStartDuration = 135;

    [SerializeField]
    private int StageStartFrequency = 45;

    [SerializeField]
    private int StageStartDifficulty = 1;

    [SerializeField]
    [Header("Early Stage Parameters")]
    private float StageEarlyDuration = 120;

    [SerializeField]
    private float StageEarlyFrequency = 40;

    [SerializeField]
    private int StageEarlyDifficulty = 2;

    [SerializeField]
    [Header("Mid Early Stage Parameters")]
    private float StageMidEarlyDuration = 105;

    [SerializeField]
    private float StageMidEarlyFrequency = 35;

    [SerializeField]
    private int StageMidEarlyDifficulty = 3;

    [SerializeField]
    [Header("Middle Stage Parameters")]
    private float StageMiddleDuration = 90;

    [SerializeField]
    private float StageMiddleFrequency = 30;

    [SerializeField]
    private int StageMiddleDifficulty = 4;

    [SerializeField]
    [Header("Mid Late Stage Parameters")]
    private float StageMidLateDuration = 75;

    [SerializeField]
    private float StageMidLateFrequency = 25;

    [Header("Late Stage Parameters")]

    [SerializeField]
    private float StageLateDuration = 60;

    [SerializeField]
    private float StageLateFrequency = 20;

    [SerializeField]
    private int StageLateDifficulty = 6;

    [SerializeField]
    [Header("Doom Stage Parameters")]
    private float StageDoomFrequency = 15;

    [SerializeField]
    private int StageDoomStartingDifficulty = 7;

    /// <summary>
    /// Set by GameEnded; once true, Update returns early and both timers freeze.
    /// </summary>
    bool GameHasEnded;

    // Use this for initialization
    void Start()
    {
        GameHasEnded = false;
        PlanetData.SubscribeToGameEnd(GameEnded);
        // Must run before ChangeStage(0), which indexes into EventStages.
        InitializeData();
        TimeElapsed = 0f;
        ChangeStage(0);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameHasEnded)
            return;

        TimeElapsed += Time.deltaTime;
        TimeTillNextEvent -= Time.deltaTime;
        // The timer fires once it drops below zero and is then refilled with the current stage's
        // spacing, so leftover negative time is dropped rather than carried over.
        if(TimeTillNextEvent < 0)
        {
            RandomEvent();
            TimeTillNextEvent = CurrentStage.TimeBetweenEvents;
        }

        TimeTillNextStage -= Time.deltaTime;
        if (TimeTillNextStage < 0)
        {
            // ChangeStage accepts indexes only up to 6, so from the doom stage ID + 1 = 7 is
            // ignored; its infinite duration also keeps this timer from running out again.
            ChangeStage(CurrentStage.ID + 1);
            TimeTillNextStage = CurrentStage.Duration;
        }
    }

    /// <summary>
    /// Roulette selection: rand runs from 1 to totalWeight, and each entry's weight is subtracted
    /// in order until rand reaches zero or below. With the starting weights 4, 9, 3 (total 16) and
    /// a rand of 10, subtracting 4 leaves 6 and subtracting 9 leaves -3, so MatingSeason is called,
    /// a 9 in 16 chance.
    /// </summary>
    private void RandomEvent()
    {
        int totalWeight = 0;
        for(int i = 0; i < CurrentStage.PossibleEvents.Count; i++)
        {
            totalWeight += CurrentStage.PossibleEvents[i].Weight;
        }

        // Random.Range with int arguments excludes the upper bound, so the +1 shifts the range to
        // 1..totalWeight.
        int rand = Random.Range(0, totalWeight) + 1;
        int index = 0;
        while(rand > 0)
        {
            rand -= CurrentStage.PossibleEvents[index].Weight;
            // Only one entry triggers, because the loop ends as soon as rand is no longer
            // positive.
            if (rand <= 0)
            {
                CallEvent(CurrentStage.PossibleEvents[index].ID);
            }
            index++;
        }
    }

    /// <summary>
    /// Stage IDs match their list positions 0 to 6, so the cast maps the index directly onto
    /// EVENTSTAGE.
    /// </summary>
    public EVENTSTAGE GetCurrentStage()
    {
        return (EVENTSTAGE)CurrentStage.ID;
    }

    public void ChangeStage(int stage)
    {
        // An out-of-range stage leaves the current stage and both timers untouched.
        if(stage >= 0 && stage < 7)
        {
            CurrentStage = EventStages[stage];

            // Entering a stage restarts the event timer too, so an event pending from the previous
            // stage is pushed back to the new spacing.
            TimeTillNextEvent = CurrentStage.TimeBetweenEvents;
            TimeTillNextStage = CurrentStage.Duration;
        }
    }

    private void CallEvent(EVENTS calledEvent)
    {
        // A planet is picked for every event type.
        int choice = ChooseRandomIncompletePlanet();
        switch(calledEvent)
        {
            case EVENTS.Meteors:
            {
                    // The meteor prefab is spawned at the chosen planet's position.
                    Instantiate(MeteorsEvent, PlanetData.planetObjects[choice].transform.position, Quaternion.identity);
                    // The HUD flag for this planet is raised now and lowered after 14.9 seconds.
                    StartCoroutine(NotifyHUD(14.9f, EVENTS.Meteors, choice));
                    print("METEORS INCOMING TO PLANET " + choice);
                    break;
            }
            case EVENTS.MatingSeason:
            {
                    // Raises the planet's max growth rate by 0.85 for 14.9 seconds; overlapping
                    // seasons stack, and each removes only its own share.
                    StartCoroutine(MatingSeason(14.9f, choice, 0.85f));
                    StartCoroutine(NotifyHUD(14.9f, EVENTS.MatingSeason, choice));
                    print("MATING SEASON ON PLANET " + choice);
                    break;
            }
            case EVENTS.Infestation:
            {
                    // Adds enemies straight into the planet's counts at slots 1 and 3; nothing
                    // here removes them later.
                    PlanetData.enemyCount[choice][1] += 7;
                    PlanetData.enemyCount[choice][3] += 3;

                    StartCoroutine(NotifyHUD(14.9f, EVENTS.Infestation, choice));
                    print("INFESTATION ON PLANET " + choice);
                    break;
            }
            case EVENTS.HuntingSeason:
            {
                    // The hunting behaviour is handed to the PopulatePlanet component on the
                    // chosen planet object.
                    PlanetData.planetObjects[choice].GetComponent<PopulatePlanet>().BeginHumanHunting();

                    StartCoroutine(NotifyHUD(14.9f, EVENTS.HuntingSeason, choice));
                    print("HUMAN HUNTING ON PLANET " + choice);
                    break;
            }
        }
    }

    /// <summary>
    /// Picks uniformly among planets whose planetsCleared entry is false and returns that index.
    /// With cleared flags true, false, false there are two candidates; a rand of 2 is decremented
    /// at index 1 and again at index 2, reaching 0 there, so 2 is returned. If every planet is
    /// cleared, rand stays 1 and the fallback returns 0.
    /// </summary>
    private int ChooseRandomIncompletePlanet()
    {
        //count the number of incomplete levels
        int numberOfLevels = 0;
        for(int i = 0; i < PlanetData.planetsCleared.Count; i++)
        {
            if(PlanetData.planetsCleared[i] == false)
            {
                numberOfLevels++;
            }
        }

        //pick a random number from 1 to that amount
        int rand = Random.Range(0,numberOfLevels) + 1;

        //subtract 1 from that level for every incomplete planet until you hit zero
        //each time incomplete planets reach zero, return that number, because it is the index of an incomplete level
        for(int i = 0; i < PlanetData.planetsCleared.Count; i++)
        {
            if(PlanetData.planetsCleared[i] == false)
            {
                rand--;
            }

            // Since rand starts at 1 or more and drops only on incomplete planets, the index where
            // it reaches zero is always incomplete.
            if(rand <= 0)
            {
                return i;
            }
        }
    
        //just return 0 if you failed to do that right
        return 0;
    }

    /// <summary>
    /// List order must match IDs 0 to 6, because ChangeStage and GetCurrentStage treat the ID as
    /// the index. Weights shift from MatingSeason toward Meteors, and HuntingSeason appears only
    /// from stage 4 onward.
    /// </summary>
    private void InitializeData()
    {
        EventStages = new List<EventData>();

        //STARTING STAGE
        List<EventPair> startData = new List<EventPair>();
        startData.Add(new EventPair(EVENTS.Meteors, 4));
        startData.Add(new EventPair(EVENTS.MatingSeason, 9));
        startData.Add(new EventPair(EVENTS.Infestation, 3));

        EventStages.Add(new EventData(0, StageStartDuration, startData, StageStartFrequency, StageStartDifficulty));

        //EARLY STAGE
        List<EventPair> earlyData = new List<EventPair>();
        earlyData.Add(new EventPair(EVENTS.Meteors, 3));
        earlyData.Add(new EventPair(EVENTS.MatingSeason, 4));
        earlyData.Add(new EventPair(EVENTS.Infestation, 2));

        EventStages.Add(new EventData(1, StageEarlyDuration, earlyData, StageEarlyFrequency, StageEarlyDifficulty));

        //MID-EARLY STAGE
        List<EventPair> midEarlyData = new List<EventPair>();
        midEarlyData.Add(new EventPair(EVENTS.Meteors, 4));
        midEarlyData.Add(new EventPair(EVENTS.MatingSeason, 3));
        midEarlyData.Add(new EventPair(EVENTS.Infestation, 3));

        EventStages.Add(new EventData(2, StageMidEarlyDuration, midEarlyData, StageMidEarlyFrequency, StageMidEarlyDifficulty));

        //MIDDLE STAGE
        List<EventPair> middleData = new List<EventPair>();
        middleData.Add(new EventPair(EVENTS.Meteors, 3));
        middleData.Add(new EventPair(EVENTS.MatingSeason, 1));
        middleData.Add(new EventPair(EVENTS.Infestation, 2));

        EventStages.Add(new EventData(3, StageMiddleDuration, middleData, StageMiddleFrequency, StageMiddleDifficulty));

        //MID-LATE STAGE
        List<EventPair> midLateData = new List<EventPair>();
        midLateData.Add(new EventPair(EVENTS.Meteors, 3));
        midLateData.Add(new EventPair(EVENTS.Infestation, 1));
        midLateData.Add(new EventPair(EVENTS.HuntingSeason, 1));

        EventStages.Add(new EventData(4, StageMidLateDuration, midLateData, StageMidLateFrequency, StageMidLateDifficulty));

        //LATE STAGE
        List<EventPair> lateData = new List<EventPair>();
        lateData.Add(new EventPair(EVENTS.Meteors, 6));
        lateData.Add(new EventPair(EVENTS.Infestation, 1));
        lateData.Add(new EventPair(EVENTS.HuntingSeason, 2));

        EventStages.Add(new EventData(5, StageLateDuration, lateData, StageLateFrequency, StageLateDifficulty));

        //FINAL STAGE, INFINITE
        List<EventPair> doomData = new List<EventPair>();
        doomData.Add(new EventPair(EVENTS.Meteors, 14));
        doomData.Add(new EventPair(EVENTS.Infestation, 1));
        doomData.Add(new EventPair(EVENTS.HuntingSeason, 5));

        // An infinite duration means this stage never ends.
        EventStages.Add(new EventData(6, Mathf.Infinity, doomData, StageDoomFrequency, StageDoomStartingDifficulty));
    }

    /// <summary>
    /// Raises the planet's HUD flag for this event type, then lowers it after the given duration.
    /// </summary>
    IEnumerator NotifyHUD(float duration, EVENTS eventType, int PlanetID)
    {
        PlanetData.NotifyAboutEvent(PlanetID, eventType, true);
        yield return new WaitForSeconds(duration);
        PlanetData.NotifyAboutEvent(PlanetID, eventType, false);
    }

    IEnumerator MatingSeason(float duration, int planetID, float additional)
    {
        // The same amount is subtracted after the wait, restoring the rate no matter what other
        // seasons have added in between.
        PlanetData.maxGrowthRates[planetID] += additional;
        yield return new WaitForSeconds(duration);
        PlanetData.maxGrowthRates[planetID] -= additional;
    }

    /// <summary>
    /// isWin is ignored; coroutines already running keep going and still undo their changes.
    /// </summary>
    public void GameEnded(bool isWin)
    {
        GameHasEnded = true;
    }
}
