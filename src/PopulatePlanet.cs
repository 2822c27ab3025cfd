using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a planet's live creatures matching its PlanetData.enemyCount. Species are indexed in the
/// order Greeblet, Rollie, Wurm, Spidder, the same order as ENEMY from Greeblet on.
/// The planet comes alive once a PlayerInput exists, so the machines that collect their targets
/// in Awake (SpiderSM, RolySM) find the players.
/// </summary>
public class PopulatePlanet : MonoBehaviour
{
    [HideInInspector]
    public int PlanetID;

    [SerializeField, Tooltip("How far above the surface a creature appears, before its size offset")]
    private float SpawnHeight = 1.0f;

    private const int SpeciesCount = 4;

    // Set per planet by GivePopulationInfo, so no two planets share them.
    private GameObject[] CreaturePrefabs;
    // Spawned creatures that have not died yet, per species.
    private List<Health>[] LiveCreatures;
    // Creatures whose death was counted and that are not destroyed yet, per species.
    private List<Health>[] DeadCreatures;
    // Growth gathered toward the next whole creature, per species.
    private float[] GrowthProgress;
    // The total last told to the EnemyDelegates.
    private float LastTotal;
    private bool HasLastTotal;

    private bool HasPopulationInfo;
    private bool IsAlive;


    /// <summary>
    /// Called by SolarSystemManager before it fills this planet's counts, so nothing is read here.
    /// </summary>
    public void GivePopulationInfo(Planet planet, GameObject greeblet, GameObject rollie, GameObject wurm, GameObject spidder)
    {
        PlanetID = planet.PlanetID;
        CreaturePrefabs = new GameObject[] { greeblet, rollie, wurm, spidder };
        LiveCreatures = new List<Health>[SpeciesCount];
        DeadCreatures = new List<Health>[SpeciesCount];
        GrowthProgress = new float[SpeciesCount];
        HasPopulationInfo = true;
    }

    void Update()
    {
        if (!HasPopulationInfo || !HasPlanetData())
        {
            return;
        }

        if (!IsAlive)
        {
            if (FindObjectsOfType<PlayerInput>().Length == 0)
            {
                return;
            }
            IsAlive = true;
        }

        RememberTotal();
        Grow();
        // An infestation writes the counts directly, so every frame the total is compared with
        // the last one told.
        NotifyIfTotalChanged();
        MatchCreaturesToCounts();
        CheckIfCleared();
    }

    /// <summary>
    /// Called by Health when one of this planet's creatures dies; lowers that species' count.
    /// </summary>
    public void CreatureDied(ENEMY enemyType)
    {
        int species = SpeciesIndex(enemyType);
        if (species < 0 || !HasPopulationInfo || !HasPlanetData())
        {
            return;
        }
        RememberTotal();

        // The dead creature leaves the live list now; its own Health destroys it later.
        List<Health> live = GetLiveCreatures(species);
        List<Health> dead = GetCreatureList(DeadCreatures, species);
        int index = live.FindIndex(creature => creature != null && creature.IsDead);
        if (index >= 0)
        {
            dead.Add(live[index]);
            live.RemoveAt(index);
        }
        else
        {
            // Health calls again whenever a dead creature's health is evaluated, so with no new
            // death on the planet the call is taken as a counted creature dying again, while one
            // is still there. Otherwise it is a creature not spawned here, and it counts.
            dead.RemoveAll(creature => creature == null);
            if (dead.Count > 0)
            {
                return;
            }
        }

        List<float> counts = PlanetData.enemyCount[PlanetID];
        // Below one creature the species is gone.
        counts[species] = counts[species] - 1 < 1 ? 0 : counts[species] - 1;

        NotifyIfTotalChanged();
        CheckIfCleared();
    }

    /// <summary>
    /// Kills every creature on the planet through their Health, so each death takes the
    /// CreatureDied path. Counts left with no creature to kill are then zeroed.
    /// </summary>
    public void ClearEnemies()
    {
        if (!HasPopulationInfo || !HasPlanetData())
        {
            return;
        }
        RememberTotal();

        for (int species = 0; species < SpeciesCount; species++)
        {
            List<Health> live = new List<Health>(GetLiveCreatures(species));
            foreach (Health creature in live)
            {
                if (creature != null && !creature.IsDead)
                {
                    creature.SetHealthToValue(0.0f);
                }
            }
        }

        List<float> counts = PlanetData.enemyCount[PlanetID];
        for (int species = 0; species < counts.Count; species++)
        {
            counts[species] = 0;
        }
        GrowthProgress = new float[SpeciesCount];

        NotifyIfTotalChanged();
        CheckIfCleared();
    }

    /// <summary>
    /// Hunting season: every living creature on the planet changes to state 1, which is
    /// RunTowards in the enemy state enums (Attack for RolySM).
    /// </summary>
    public void BeginHumanHunting()
    {
        if (!HasPopulationInfo)
        {
            return;
        }

        for (int species = 0; species < SpeciesCount; species++)
        {
            foreach (Health creature in GetLiveCreatures(species))
            {
                if (creature == null || creature.IsDead)
                {
                    continue;
                }

                foreach (StateMachine machine in creature.GetComponentsInChildren<StateMachine>())
                {
                    machine.ChangeCurrentState(GenericStates.RunTowards);
                }
            }
        }
    }

    /// <summary>
    /// Each species still alive and below its ideal grows at the planet's maxGrowthRate, scaled by
    /// how far below the ideal it is, and gains a creature for every whole one gathered.
    /// </summary>
    private void Grow()
    {
        List<float> counts = PlanetData.enemyCount[PlanetID];
        List<float> ideals = PlanetData.populationIdeals[PlanetID];
        float maxRate = PlanetData.maxGrowthRates[PlanetID];

        for (int species = 0; species < SpeciesCount && species < counts.Count && species < ideals.Count; species++)
        {
            float ideal = ideals[species];
            if (counts[species] < 1 || counts[species] >= ideal)
            {
                GrowthProgress[species] = 0;
                continue;
            }

            GrowthProgress[species] += maxRate * (1 - counts[species] / ideal) * Time.deltaTime;
            while (GrowthProgress[species] >= 1 && counts[species] + 1 <= ideal)
            {
                GrowthProgress[species] -= 1;
                counts[species] += 1;
            }
        }
    }

    /// <summary>
    /// Spawns each species' missing creatures and removes those over its count (when a count was
    /// lowered without a death).
    /// </summary>
    private void MatchCreaturesToCounts()
    {
        List<float> counts = PlanetData.enemyCount[PlanetID];

        for (int species = 0; species < SpeciesCount && species < counts.Count; species++)
        {
            List<Health> live = GetLiveCreatures(species);
            live.RemoveAll(creature => creature == null);

            int wanted = Mathf.FloorToInt(Mathf.Max(counts[species], 0));

            while (live.Count < wanted && CreaturePrefabs[species] != null)
            {
                Health creature = SpawnCreature(species);
                if (creature == null)
                {
                    break;
                }
                live.Add(creature);
            }

            while (live.Count > wanted)
            {
                Destroy(live[live.Count - 1].gameObject);
                live.RemoveAt(live.Count - 1);
            }
        }
    }

    /// <summary>
    /// Places a creature at a random point of the surface, its up pointing away from the planet,
    /// its RespectPlanet held to this planet and its scale multiplied by the species' size offset.
    /// </summary>
    private Health SpawnCreature(int species)
    {
        GameObject prefab = CreaturePrefabs[species];

        float sizeOffset = 1.0f;
        List<float> sizeOffsets = PlanetData.enemySizeOffsets[PlanetID];
        if (species < sizeOffsets.Count && sizeOffsets[species] > 0)
        {
            sizeOffset = sizeOffsets[species];
        }

        // The planet is a sphere of unit diameter scaled uniformly, as RespectPlanet assumes.
        Vector3 up = Random.onUnitSphere;
        float radius = transform.lossyScale.x / 2;
        Vector3 position = transform.position + up * (radius + SpawnHeight * sizeOffset);

        Vector3 forward = Vector3.ProjectOnPlane(Random.onUnitSphere, up);
        if (forward.sqrMagnitude < 0.0001f)
        {
            forward = Vector3.ProjectOnPlane(Vector3.forward, up);
        }
        if (forward.sqrMagnitude < 0.0001f)
        {
            forward = Vector3.ProjectOnPlane(Vector3.right, up);
        }

        GameObject creature = Instantiate(prefab, position, Quaternion.LookRotation(forward, up)) as GameObject;
        creature.transform.localScale = prefab.transform.localScale * sizeOffset;

        foreach (RespectPlanet respectPlanet in creature.GetComponentsInChildren<RespectPlanet>())
        {
            respectPlanet.Planet = gameObject;
        }

        Health health = creature.GetComponent<Health>();
        if (health == null)
        {
            Debug.LogError("Creature prefab " + prefab.name + " has no Health on its root");
            Destroy(creature);
            return null;
        }
        // The slot decides the species, so its death lowers the count it was spawned for.
        health.EnemyType = (ENEMY)((int)ENEMY.Greeblet + species);

        // MultiplayerManager gives the players to the FinalSMs there were when they spawned;
        // creatures spawned since need them too.
        foreach (FinalSM finalSM in creature.GetComponentsInChildren<FinalSM>())
        {
            finalSM.InitPlayers();
        }
        return health;
    }

    /// <summary>
    /// Takes the current total as the last one told, the first time only, so that a change made
    /// before any notification is told with the right old total.
    /// </summary>
    private void RememberTotal()
    {
        if (!HasLastTotal)
        {
            LastTotal = PlanetData.TotalEnemies(PlanetID);
            HasLastTotal = true;
        }
    }

    private void NotifyIfTotalChanged()
    {
        float total = PlanetData.TotalEnemies(PlanetID);
        if (total != LastTotal)
        {
            float oldTotal = LastTotal;
            LastTotal = total;
            PlanetData.EnemyDelegates[PlanetID](total, oldTotal);
        }
    }

    /// <summary>
    /// A planet is cleared once, when its total reaches zero; the last planet cleared ends the
    /// game as won.
    /// </summary>
    private void CheckIfCleared()
    {
        if (PlanetData.planetsCleared[PlanetID] || PlanetData.TotalEnemies(PlanetID) > 0)
        {
            return;
        }

        PlanetData.planetsCleared[PlanetID] = true;
        PlanetData.PlanetClearedDelegates[PlanetID]();

        for (int i = 0; i < PlanetData.planetsCleared.Count; i++)
        {
            if (!PlanetData.planetsCleared[i])
            {
                return;
            }
        }

        print("EVERY PLANET IS CLEARED! GAME WON!");
        PlanetData.GameEndDelegate(true);
    }

    private List<Health> GetLiveCreatures(int species)
    {
        return GetCreatureList(LiveCreatures, species);
    }

    private static List<Health> GetCreatureList(List<Health>[] lists, int species)
    {
        if (lists[species] == null)
        {
            lists[species] = new List<Health>();
        }
        return lists[species];
    }

    private bool HasPlanetData()
    {
        return PlanetData.enemyCount != null && PlanetID >= 0 && PlanetID < PlanetData.enemyCount.Count;
    }

    /// <summary>
    /// Greeblet, Rollie, Wurm and Spidder give 0 to 3; any other type gives -1.
    /// </summary>
    private static int SpeciesIndex(ENEMY enemyType)
    {
        int index = (int)enemyType - (int)ENEMY.Greeblet;
        return index >= 0 && index < SpeciesCount ? index : -1;
    }
}
