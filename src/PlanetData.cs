using UnityEngine;
using System.Collections.Generic;


public static class PlanetData
{
    /// <summary>
    /// Every list is indexed by planet ID and is created and filled by
    /// SolarSystemManager.InitializePlanetData. They stay null until then, which StatDisplay reads
    /// as "no planet data", and Reset puts them back to null.
    /// </summary>

    //PLANET SPECIFIC DATA//
    public static List<GameObject> planetObjects;
    public static List<bool> planetsCleared;
    public static List<Vector2> positions;
    public static List<bool> isJumpable;
    /// <summary>
    /// One bit per player index (bit 0 is player 0), set while that player is on the planet.
    /// </summary>
    public static List<char> playerCount;
    /// <summary>
    /// Per planet, one entry per species in the order Greeblet, Rollie, Wurm, Spidder.
    /// </summary>
    public static List<List<float>> enemyCount;
    public static List<List<float>> populationIdeals;
    public static List<List<float>> enemySizeOffsets;
    /// <summary>
    /// Creatures per second; EventManager raises it for the length of a mating season.
    /// </summary>
    public static List<float> maxGrowthRates;
    public static List<float> planetHues;
    public static List<bool[]> PlayersOnPlanet;
    //end planet specific data

    //planet specific delegates, a no-op entry per planet
    public static List<ValueDelegate> EnemyDelegates;
    public static List<BasicDelegate> PlanetClearedDelegates;
    public static List<BoolArrayDelegate> PlayersOnPlanetDelegates;
    public static List<EventDelegate> PlanetEventsDelegates;

    /// <summary>
    /// Called with false by PlayerData when every player is dead, and with true by PopulatePlanet
    /// when every planet is cleared.
    /// </summary>
    public static BoolDelegate GameEndDelegate = (a) => { };


    #region Planet functions

    /// <summary>
    /// Returns the sum of every species' count on the given planet.
    /// </summary>
    /// <param name="planet"></param>
    /// <returns></returns>
    public static float TotalEnemies(int planet)
    {
        float total = 0;
        List<float> counts = enemyCount[planet];
        for (int i = 0; i < counts.Count; i++)
        {
            total += counts[i];
        }
        return total;
    }

    /// <summary>
    /// Tells the event subscribers of the given planet that an event started (true) or ended
    /// (false).
    /// </summary>
    /// <param name="planet"></param>
    /// <param name="eventType"></param>
    /// <param name="isOccurring"></param>
    public static void NotifyAboutEvent(int planet, EVENTS eventType, bool isOccurring)
    {
        PlanetEventsDelegates[planet](eventType, isOccurring);
    }

    /// <summary>
    /// Moves the player's bit in playerCount and its PlayersOnPlanet flag from oldPlanet to
    /// newPlanet, then tells the player subscribers of both planets (once when they are the same).
    /// </summary>
    /// <param name="oldPlanet"></param>
    /// <param name="newPlanet"></param>
    /// <param name="playerIndex"></param>
    public static void SetPlayerPlanet(int oldPlanet, int newPlanet, int playerIndex)
    {
        int bit = 1 << playerIndex;

        // Cleared first and set second, so a move onto the same planet leaves the player on it.
        playerCount[oldPlanet] = (char)(playerCount[oldPlanet] & ~bit);
        PlayersOnPlanet[oldPlanet][playerIndex] = false;

        playerCount[newPlanet] = (char)(playerCount[newPlanet] | bit);
        PlayersOnPlanet[newPlanet][playerIndex] = true;

        // Listeners get the live flag array of their planet, which they must not keep or change.
        PlayersOnPlanetDelegates[oldPlanet](PlayersOnPlanet[oldPlanet]);
        if (newPlanet != oldPlanet)
        {
            PlayersOnPlanetDelegates[newPlanet](PlayersOnPlanet[newPlanet]);
        }
    }

    /// <summary>
    /// Resets all lists and delegates to their starting values.
    /// </summary>
    public static void Reset()
    {
        planetObjects = null;
        planetsCleared = null;
        positions = null;
        isJumpable = null;
        playerCount = null;
        enemyCount = null;
        populationIdeals = null;
        enemySizeOffsets = null;
        maxGrowthRates = null;
        planetHues = null;
        PlayersOnPlanet = null;

        // The per-planet delegates go with their lists; InitializePlanetData creates new no-op
        // entries for the next round.
        EnemyDelegates = null;
        PlanetClearedDelegates = null;
        PlayersOnPlanetDelegates = null;
        PlanetEventsDelegates = null;

        GameEndDelegate = (a) => { };
    }

    #endregion


    #region Subscription functions

    /// <summary>
    /// The method is called with (new total, old total) whenever the planet's creature total
    /// changes.
    /// </summary>
    /// <param name="planet"></param>
    /// <param name="methodToCall"></param>
    public static void SubscribeToChanges(int planet, ValueDelegate methodToCall)
    {
        EnemyDelegates[planet] += methodToCall;
    }

    public static void UnsubscribeFromChanges(int planet, ValueDelegate methodToCall)
    {
        EnemyDelegates[planet] -= methodToCall;
    }

    /// <summary>
    /// The method is called with the planet's PlayersOnPlanet flags whenever a player arrives or
    /// leaves.
    /// </summary>
    /// <param name="planet"></param>
    /// <param name="methodToCall"></param>
    public static void SubscribeToPlayerChanges(int planet, BoolArrayDelegate methodToCall)
    {
        PlayersOnPlanetDelegates[planet] += methodToCall;
    }

    /// <summary>
    /// The method is called once, when the planet's last creature dies.
    /// </summary>
    /// <param name="planet"></param>
    /// <param name="methodToCall"></param>
    public static void SubscribeToPlanetCleared(int planet, BasicDelegate methodToCall)
    {
        PlanetClearedDelegates[planet] += methodToCall;
    }

    public static void UnsubscribeFromPlanetCleared(int planet, BasicDelegate methodToCall)
    {
        PlanetClearedDelegates[planet] -= methodToCall;
    }

    /// <summary>
    /// The method is called with true when every planet is cleared and with false when every
    /// player is dead.
    /// </summary>
    /// <param name="methodToCall"></param>
    public static void SubscribeToGameEnd(BoolDelegate methodToCall)
    {
        GameEndDelegate += methodToCall;
    }

    public static void UnsubscribeFromGameEnd(BoolDelegate methodToCall)
    {
        GameEndDelegate -= methodToCall;
    }

    #endregion
}
