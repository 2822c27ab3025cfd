/*
 * Builds a random solar system at startup and keeps its planets' state. GenerateSystem fills a
 * list of planet hues. It then grows a tree of planets outward from a home planet at the origin
 * and links every pair that lies close enough. InitializePlanetData copies each planet into the
 * shared PlanetData lists by planet ID, and CreateSpawnpoints places four spawn points on the home
 * planet. The SolarSystem list index equals each planet's PlanetID, which the hue lookup, the
 * PlanetData lists and the adjacency lists all rely on. ActivatePlanet, DeactivatePlanet and
 * UpdatePlanetStates later change the planets' flags as play goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SolarSystemManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] planetPrefabs;
    [SerializeField]
    private GameObject playerSpawnpoints;
    [SerializeField]
    private GameObject spawnPointPrefab;

    [Header("Generation Parameters")]

    public float distanceBetweenPlanets = 100;
    public float minPlanetSize = 15;
    public float maxPlanetSize = 30;
    public float yOffset = 25;

    [Range(0, 1)]
    public float planetSaturation = 0.5f;
    [Range(0, 1)]
    public float planetValue = 0.5f;
    [Range(0, 1)]
    public float emissionMultiplier = 0.5f;

    [Range(0, 1)]
    public float SkyboxSaturation = 0.7f;
    [Range(0, 1)]
    public float SkyboxValue = 0.7f;

    [Header("Planet Difficulty Parameters")]
    public float[] DifficultyWeights;
    public GameObject GreebletPrefab;
    public int[] GreebletPopIdeal;
    public int[] GreebletStartingPop;
    public float[] GreebletSizeOffset;

    public GameObject RolliePrefab;
    public int[] RolliePopIdeal;
    public int[] RollieStartingPop;
    public float[] RollieSizeOffset;

    public GameObject WurmPrefab;
    public int[] WurmPopIdeal;
    public int[] WurmStartingPop;
    public float[] WurmSizeOffset;

    public GameObject SpidderPrefab;
    public int[] SpidderPopIdeal;
    public int[] SpidderStartingPop;
    public float[] SpidderSizeOffset;

    public float[] MaxPopGrowthPerSecond;

    /// <summary>
    /// Every planet, indexed by PlanetID; IDs are given in the order planets are added, which is
    /// depth first.
    /// </summary>
    private List<Planet> SolarSystem;
    /// <summary>
    /// Number of children each planet at a given depth gets: entry 0 is the home planet's child
    /// count, entry 1 is the count for each of those children, and so on.
    /// </summary>
    public int[] planetsPerIterations;
    /// <summary>
    /// The sky tint hue; starHue below is kept half a turn away from it and is the base for all
    /// planet hues.
    /// </summary>
    private float skyHue;
    private float starHue;

    [SerializeField]
    public GameObject StarParticles;

    [SerializeField]
    private Material[] PlanetMaterials;

    /// <summary>
    /// The order matters: InitializePlanetData and CreateSpawnpoints both read the SolarSystem list
    /// that GenerateSystem builds.
    /// </summary>
    void Start()
    {
        GenerateSystem();
        InitializePlanetData();
        CreateSpawnpoints();

        // Written after InitializePlanetData, which recreates playerCount with a zero for every
        // planet; this overwrites only the home planet's entry.
        PlanetData.playerCount[0] = (char)15;

        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        // Waits MultiplayerManager.StartGameDelay seconds, then calls the MultiplayerManager found
        // on or above the spawn point holder.
        yield return new WaitForSeconds(MultiplayerManager.StartGameDelay);
        playerSpawnpoints.GetComponentInParent<MultiplayerManager>().DalratoSaysYouCanStart();
    }

    public void GenerateSystem()
    {
        // Hues must exist before any planet is made, since CreatePlanet looks up each colour by
        // the current planet count.
        GenerateColorPalettes();
        SolarSystem = new List<Planet>();

        Planet home = new Planet();
        home.PlanetID = 0;
        home.active = false;
        home.discovered = false;
        // Only the home planet starts discoverable; every generated planet starts with
        // discoverable set to false.
        home.discoverable = true;
        home.position.x = 0;
        home.position.y = 0;

        float llOffset = UnityEngine.Random.Range(-yOffset, yOffset);
        float llSize = UnityEngine.Random.Range(minPlanetSize, maxPlanetSize);
        home.planetObject = CreatePlanet(home.position, llSize, llOffset);

        home.adjacentPlanets = new List<int>();
        home.enemiesOnPlanet = new List<GameObject>();

        //                           HOME PLANET, ROOT, INDEX
        SolarSystem.Add(home);
        // The home planet serves as both centre and first root. Recursion goes depth first, so
        // with {3, 2} the IDs run: home 0, first child 1, its children 2 and 3, second child 4
        // with 5 and 6, third child 7 with 8 and 9.
        SystemExpansion(home, home, 0);

        // Links are formed only after all planets exist, since they depend on the distance between
        // every pair.
        FormPlanetLinks();
    }

    /// <summary>
    /// Adds planetsPerIterations[index] children around root, each exactly distanceBetweenPlanets
    /// away from it. It recurses into each child with index + 1 until index passes the end of the
    /// array; centerPlanet stays the home planet through every call.
    /// </summary>
    void SystemExpansion(Planet centerPlanet, Planet root, int index)
    {
        Vector2 trueRoot = root.position;
        if (index < planetsPerIterations.GetLength(0))
        {
            for (int i = 0; i < planetsPerIterations[index]; i++)
            {
                Planet temp = new Planet();
                temp.PlanetID = SolarSystem.Count;
                temp.active = false;
                temp.discovered = false;
                temp.discoverable = false;

                float tempPlanetSize = UnityEngine.Random.Range(minPlanetSize, maxPlanetSize);

                // Tries random angles until a candidate lies at least maxPlanetSize × 2 from every
                // planet so far; with the defaults that is 60 units, while each step is 100.
                bool bBadPosition = true;
                int iRetryCounter = 0;
                while (bBadPosition)
                {
                    // The counter is checked before each try, so after 301 tries the loop ends and
                    // the last candidate is kept even if it is too close.
                    if (iRetryCounter++ > 300)
                    {
                        break;
                    }
                    // Children point away from the origin: the angle from the origin to root, plus
                    // or minus about a quarter turn (π/2), so branches spread outward.
                    float angle = Mathf.Atan2(trueRoot.y, trueRoot.x);
                    angle += UnityEngine.Random.Range(-1.5707f, 1.5707f);
                    // A root at the origin has no outward direction, so any angle in the full turn
                    // is used instead.
                    if (root.position.x == 0 && root.position.y == 0)
                    {
                        angle = UnityEngine.Random.Range(0f, 6.2831f);
                    }

                    bBadPosition = false;
                    temp.position.x = distanceBetweenPlanets * Mathf.Cos(angle) + trueRoot.x;
                    temp.position.y = distanceBetweenPlanets * Mathf.Sin(angle) + trueRoot.y;

                    for (int p = 0; p < SolarSystem.Count; p++)
                    {
                        // A planet exactly on the candidate position is skipped rather than
                        // counted as a clash.
                        if (SolarSystem[p].position == temp.position)
                        {
                            continue;
                        }
                        if (Mathf.Abs(Vector2.Distance(SolarSystem[p].position, temp.position)) < maxPlanetSize * 2)
                        {
                            bBadPosition = true;
                            break;
                        }
                    }
                }

                // This local shadows the field: this.yOffset gives the range, and the result
                // becomes the planet's world height.
                float yOffset = UnityEngine.Random.Range(-this.yOffset, this.yOffset);
                temp.planetObject = CreatePlanet(temp.position, tempPlanetSize, yOffset);

                temp.adjacentPlanets = new List<int>();
                centerPlanet.enemiesOnPlanet = new List<GameObject>();

                SolarSystem.Add(temp);
                // Recursing before the next sibling is made is what keeps the IDs in depth-first
                // order.
                SystemExpansion(centerPlanet, temp, index + 1);
            }
        }
    }

    /// <summary>
    /// Visits every ordered pair, so each link within distanceBetweenPlanets × 1.25 (125 with the
    /// default 100) lands in both planets' lists. A child always sits exactly one step from its
    /// parent, so every parent and child end up linked. Siblings or cousins that landed close
    /// enough also link.
    /// </summary>
    void FormPlanetLinks()
    {
        for (int i = 0; i < SolarSystem.Count; i++)
        {
            for (int j = 0; j < SolarSystem.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }
                if (Vector2.Distance(SolarSystem[i].position, SolarSystem[j].position) <= distanceBetweenPlanets * 1.25f)
                {
                    // Each planet's list holds the IDs of its neighbours, and because both orders
                    // i, j are visited the relation is symmetric.
                    SolarSystem[j].adjacentPlanets.Add(i);
                }
            }
        }
    }

    /// <summary>
    /// Picks a random sky hue and a star hue half a turn from it. Every planet then gets a hue from
    /// a band 0.4 wide that starts at the star hue.
    /// </summary>
    void GenerateColorPalettes()
    {
        skyHue = UnityEngine.Random.Range(0f, 1f);
        // Example: a skyHue of 0.7 gives 0.7 + 0.5 = 1.2, which wraps to 0.2.
        starHue = skyHue + 0.5f;
        if (starHue > 1)
        {
            starHue--;
        }

        RenderSettings.skybox.SetColor("_Tint", Color.HSVToRGB(skyHue, SkyboxSaturation, SkyboxValue));

        PlanetData.planetHues = new List<float>();

        // This must equal the number of planets GenerateSystem creates, because CreatePlanet
        // indexes planetHues by planet count. Each level holds the product of the counts so far,
        // so with {3, 2} it is 1 + 3 + 3 × 2 = 10 and with {3, 2, 2} 1 + 3 + 6 + 12 = 22.
        int iNumPlanets = 1;
        int iLevelPlanets = 1;
        for (int i = 0; i < planetsPerIterations.Length; i++)
        {
            iLevelPlanets *= planetsPerIterations[i];
            iNumPlanets += iLevelPlanets;
        }
        // Planet hues step through the band by 0.4 / count from a random start and wrap inside it,
        // so they are evenly spread; with 10 planets, neighbours differ by 0.04.
        float fDistBetweenPlanets = 0.4f;
        float fDistCounter = UnityEngine.Random.Range(0f, fDistBetweenPlanets);

        for (int i = 0; i < iNumPlanets; i++)
        {
            fDistCounter += (0.4f / iNumPlanets);
            if (fDistCounter > 0.4f)
                fDistCounter -= 0.4f;
            // The hue is shifted by the star hue and wrapped back into 0..1, so 0.3 + 0.9 = 1.2
            // becomes 0.2.
            float hue = fDistCounter + starHue;
            if (hue > 1)
                hue--;
            if (hue < 0)
                hue++;
            PlanetData.planetHues.Add(hue);
        }
    }

    /// <summary>
    /// Instantiates a random planet prefab, sets its scale to radius on all axes and maps the 2D x,
    /// y onto world x and z, with yOff as world height. It runs before the planet is added to
    /// SolarSystem, so the current count equals the new planet's ID, which is used for its name and
    /// hue.
    /// </summary>
    GameObject CreatePlanet(Vector2 pos, float radius, float yOff)
    {
        int index = UnityEngine.Random.Range(0, planetPrefabs.Length);
        GameObject planet = GameObject.Instantiate(planetPrefabs[index]);
        planet.name = "GeneratedPlanet" + SolarSystem.Count.ToString();

        Transform t = planet.GetComponent<Transform>();
        t.localScale = new Vector3(radius, radius, radius);
        t.position = new Vector3(pos.x, yOff, pos.y);

        // With no materials configured, the prefab's own material is kept and only recoloured.
        if (PlanetMaterials.Length > 0)
        {
            Material randomMaterial = PlanetMaterials[UnityEngine.Random.Range(0, PlanetMaterials.Length)];
            planet.GetComponent<MeshRenderer>().material = randomMaterial;
        }
        // Sets the color of the planet based on its value in hsv
        float hue = PlanetData.planetHues[SolarSystem.Count];
        // Emission uses the same hue, with saturation and value scaled by emissionMultiplier; the
        // default of 0.5 halves both.
        planet.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.HSVToRGB(hue, planetSaturation, planetValue));
        planet.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", Color.HSVToRGB(hue, planetSaturation * emissionMultiplier, planetValue * emissionMultiplier));

        // The generated assets get the same hue as the planet body.
        planet.GetComponent<PlanetAssetGenerator>().GenerateAssets(hue);

        return planet;
    }

    /// <summary>
    /// A planet becomes discoverable once any of its neighbours is discovered, and the scan stops
    /// at the first match. Nothing here makes a planet undiscoverable.
    /// </summary>
    public void UpdatePlanetStates()
    {
        for (int i = 0; i < SolarSystem.Count; i++)
        {
            for (int n = 0; n < SolarSystem[i].adjacentPlanets.Count; n++)
            {
                if (SolarSystem[SolarSystem[i].adjacentPlanets[n]].discovered)
                {
                    SolarSystem[i].SetDiscoverable();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds every shared PlanetData list and appends one entry per planet in ID order, so each
    /// list's index is the planet ID.
    /// </summary>
    public void InitializePlanetData()
    {
        PlanetData.planetObjects = new List<GameObject>();
        PlanetData.planetsCleared = new List<bool>();
        PlanetData.positions = new List<Vector2>();
        PlanetData.isJumpable = new List<bool>();
        PlanetData.playerCount = new List<char>();
        PlanetData.enemyCount = new List<List<float>>();
        PlanetData.populationIdeals = new List<List<float>>();
        PlanetData.maxGrowthRates = new List<float>();
        PlanetData.enemySizeOffsets = new List<List<float>>();

        PlanetData.EnemyDelegates = new List<ValueDelegate>();
        PlanetData.PlanetClearedDelegates = new List<BasicDelegate>();
        PlanetData.PlayersOnPlanetDelegates = new List<BoolArrayDelegate>();
        PlanetData.PlanetEventsDelegates = new List<EventDelegate>();
        PlanetData.PlayersOnPlanet = new List<bool[]>();

        for (int i = 0; i < SolarSystem.Count; i++)
        {
            PlanetData.planetObjects.Add(SolarSystem[i].planetObject);
            // Hands the planet and the four enemy prefabs to the planet object's PopulatePlanet
            // component.
            SolarSystem[i].planetObject.GetComponent<PopulatePlanet>().GivePopulationInfo(SolarSystem[i], GreebletPrefab, RolliePrefab, WurmPrefab, SpidderPrefab);
            PlanetData.planetsCleared.Add(false);
            PlanetData.isJumpable.Add(SolarSystem[i].discoverable);
            PlanetData.playerCount.Add((char)0);
            PlanetData.enemyCount.Add(new List<float>());
            PlanetData.populationIdeals.Add(new List<float>());
            PlanetData.enemySizeOffsets.Add(new List<float>());

            // Empty handlers are stored, so each delegate slot holds something callable from the
            // start.
            PlanetData.EnemyDelegates.Add((x, y) => { });
            PlanetData.PlanetClearedDelegates.Add(() => { });
            PlanetData.PlayersOnPlanetDelegates.Add(x => { });
            // Four flags per planet, one per player slot.
            PlanetData.PlayersOnPlanet.Add(new bool[4]);
            PlanetData.PlanetEventsDelegates.Add((x, y) => { });

            // Must run in ID order, because maxGrowthRates is appended to rather than indexed.
            SetupStartingDifficulty(i);
        }

        // Stored normalized, so the farthest planet from the origin has length 1.
        PlanetData.positions = GetPlanets(true);
    }

    /// <summary>
    /// Chooses a difficulty tier by weight. It copies that tier's starting population, ideal
    /// population, growth rate and size offset into the planet's PlanetData entries, covering the
    /// four enemy kinds. Every per-tier array needs an entry for each weight.
    /// </summary>
    private void SetupStartingDifficulty(int planetID)
    {
        float totalWeight = 0;
        for (int i = 0; i < DifficultyWeights.Length; i++)
        {
            totalWeight += DifficultyWeights[i];
        }

        // Walks the cumulative ranges until ran falls inside one. Example: weights {1, 2, 1} total
        // 4; a ran of 2.5 is outside 0..1 but inside 1..3, so tier 1 is chosen.
        float ran = UnityEngine.Random.Range(0, totalWeight);
        int index = 0;
        float low = 0;
        float high = DifficultyWeights[0];

        while (ran < low || ran > high)
        {
            low += DifficultyWeights[index];
            high += DifficultyWeights[index + 1];
            index++;
        }

        // In every list, the enemy kinds go in the order Greeblet, Rollie, Wurm, Spidder.
        PlanetData.enemyCount[planetID].Add(GreebletStartingPop[index]);
        PlanetData.enemyCount[planetID].Add(RollieStartingPop[index]);
        PlanetData.enemyCount[planetID].Add(WurmStartingPop[index]);
        PlanetData.enemyCount[planetID].Add(SpidderStartingPop[index]);

        PlanetData.populationIdeals[planetID].Add(GreebletPopIdeal[index]);
        PlanetData.populationIdeals[planetID].Add(RolliePopIdeal[index]);
        PlanetData.populationIdeals[planetID].Add(WurmPopIdeal[index]);
        PlanetData.populationIdeals[planetID].Add(SpidderPopIdeal[index]);

        PlanetData.maxGrowthRates.Add(MaxPopGrowthPerSecond[index]);

        PlanetData.enemySizeOffsets[planetID].Add(GreebletSizeOffset[index]);
        PlanetData.enemySizeOffsets[planetID].Add(RollieSizeOffset[index]);
        PlanetData.enemySizeOffsets[planetID].Add(WurmSizeOffset[index]);
        PlanetData.enemySizeOffsets[planetID].Add(SpidderSizeOffset[index]);
    }

    /// <summary>
    /// Places four spawn points in random directions from the home planet's centre, at half its x
    /// scale plus 2 units out. Each one's up points along its direction, and each is told which
    /// planet it sits on.
    /// </summary>
    private void CreateSpawnpoints()
    {
        for (int i = 0; i < 4; i++)
        {
            Vector3 spawnPoint = SolarSystem[0].planetObject.GetComponent<Transform>().position;
            Vector3 direction = UnityEngine.Random.insideUnitSphere.normalized;
            float radius = SolarSystem[0].planetObject.GetComponent<Transform>().localScale.x;
            Vector3 newSpawnPoint = spawnPoint + direction * radius * .5f + direction * 2;

            GameObject newSpawn = GameObject.Instantiate(spawnPointPrefab);
            newSpawn.transform.position = newSpawnPoint;
            newSpawn.transform.up = direction;

            newSpawn.GetComponent<SpawnPoint>().Planet = SolarSystem[0].planetObject;
        }
    }

    /// <summary>
    /// Returns every planet's 2D position in ID order, either raw or divided by the length of the
    /// farthest planet's position. Example: a farthest planet at (300, 0) turns (150, 0) into (0.5,
    /// 0).
    /// </summary>
    public List<Vector2> GetPlanets(bool normalized)
    {
        List<Vector2> tempPlanets = new List<Vector2>();

        Vector2 farthestPosition = new Vector2(0, 0);
        float magnitude = 0;
        if (normalized)
        {
            for (int i = 0; i < SolarSystem.Count; i++)
            {
                //Move on if we found a furhter position to normalize to
                Planet tempPlanet = SolarSystem[i];
                // Compares squared lengths, so only the winner's length needs a square root.
                if (tempPlanet.position.sqrMagnitude > farthestPosition.sqrMagnitude)
                {
                    farthestPosition = SolarSystem[i].position;
                }
            }
            magnitude = farthestPosition.magnitude;
        }

        for (int i = 0; i < SolarSystem.Count; i++)
        {
            if (normalized)
            {
                tempPlanets.Add(SolarSystem[i].position / magnitude);
            }
            else
            {
                tempPlanets.Add(SolarSystem[i].position);
            }
        }

        return tempPlanets;
    }

    public bool IsPlanetDiscoverable(int planet)
    {
        if (SolarSystem[planet].discoverable)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing if the planet is already active. Otherwise it swaps the filler object for the
    /// planet object, marks the planet discovered and makes all its neighbours discoverable.
    /// </summary>
    public void ActivatePlanet(int planet)
    {
        if (SolarSystem[planet].active)
        {
            return;
        }
        SolarSystem[planet].SetActive();

        SolarSystem[planet].fillerObject.SetActive(false);
        SolarSystem[planet].planetObject.SetActive(true);

        SolarSystem[planet].SetDiscovered();

        for (int i = 0; i < SolarSystem[planet].adjacentPlanets.Count; i++)
        {
            SolarSystem[SolarSystem[planet].adjacentPlanets[i]].SetDiscoverable();
        }
    }

    /// <summary>
    /// Reverses the object swap done by ActivatePlanet but leaves the discovered and discoverable
    /// flags unchanged.
    /// </summary>
    public void DeactivatePlanet(int planet)
    {

        if (!SolarSystem[planet].active)
        {
            return;
        }
        SolarSystem[planet].SetInactive();

        SolarSystem[planet].fillerObject.SetActive(true);
        SolarSystem[planet].planetObject.SetActive(false);
    }
}
