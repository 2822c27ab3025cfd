/*
 * Stores per-player game state for four fixed slots in static arrays and tells subscribers when
 * values change. The arrays cover health, shield, loot, heat, charge, weapon name, color,
 * overheat, death and current planet. Setters write the new value first, then invoke that player's
 * delegate, mostly with the new and old values. Listeners register through the SubscribeToChanges
 * overloads, which pick a delegate array by enum or by delegate type. Reset replaces every array
 * and delegate, so all subscriptions must be made again after it. Each death change re-checks
 * whether any registered player is still alive and triggers game end when none is.
 */
using UnityEngine;


public static class PlayerData
{
	/// <summary>
	/// Private fields are set and changed using the appropriate Set and Reset functions, and are to no instance be set directly.
	/// </summary>

	//CHANGED VALUES//
	//planet + player specific public variables
	public static Player[] Players = new Player[4];
	/// <summary>
	/// Arrays are indexed by player slot 0–3, and any other index throws. Health starts at 100 per
	/// slot and Reset restores the same value.
	/// </summary>
	private static float[] Health = new float[] { 100, 100, 100, 100 },
		Shield = new float[4];
	public static float[] Loot = new float[4];
	/// <summary>
	/// Empty strings mean the first weapon change reports an empty old name rather than null.
	/// </summary>
	private static string[] WeaponName = new string[] { "", "", "", "" };
	private static float[] Heat = new float[4], Charge = new float[4];
	public static bool[] Overheated = new bool[4];
	public static Color[] PlayerColors = new Color[] { Color.white, Color.white, Color.white, Color.white };
	public static bool[] PlayerDead = new bool[4];
	//private planet data
	private static int[] PlanetPlayerIsOn = new int[4];
	//end changed values

	//player specific delegates
	private static ValueDelegate[] HealthDelegates = new ValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
	/// <summary>
	/// Each delegate slot starts as a no-op lambda so setters can invoke it without a null check.
	/// Subscribers are appended with +=, so the no-op runs first and then subscribers run in the
	/// order they were added.
	/// </summary>
	private static ValueDelegate[] ShieldDelegates = new ValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
	private static ValueDelegate[] LootDelegates = new ValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
	private static StringValueDelegate[] WeaponDelegates = new StringValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
	private static ValueDelegate[] HeatDelegates = new ValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
	private static BoolDelegate[] OverheatedDelegates = new BoolDelegate[] { (a) => { }, (a) => { }, (a) => { }, (a) => { } };
	private static ValueDelegate[] ChargeDelegates = new ValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
	private static ColorValueDelegate[] ColorDelegates = new ColorValueDelegate[] { (a) => { }, (a) => { }, (a) => { }, (a) => { } };
	/// <summary>
	/// Unlike the per-player arrays, this is a single delegate that receives the whole PlayerDead
	/// array plus a snapshot of it from before the change.
	/// </summary>
	private static BoolArrayWithOldDelegate DeathDelegates = (a, b) => { };
	//PlanetData
	private static IntValueDelegate[] PlanetSwitchDelegates = new IntValueDelegate[] { (a) => { }, (a) => { }, (a) => { }, (a) => { } };


	/// <summary>
	/// Returns the amount of player that are currently active in the game. (0-4)
	/// </summary>
	public static int PlayerCount
    {
        get
        {
            // Counts only leading filled slots and stops at the first null. For example, with
            // slots 0 and 1 set, 2 null and 3 set, the result is 2.
            for (int i = 0; i < 4; i++)
            {
                if (Players[i] == null || i == 4)
                    return i;
            }
            // Reached only when all four slots hold a player.
            return 4;
        }
    }

	#region Subscription functions

	//SUBSCRIPTION FUNCTIONS//

	/// <summary>
	/// Subscribes a method to the given int delegate.
	/// This method will be called whenever the corresponding data is changed.
	/// </summary>
	/// <param name="playerIndex"></param>
	/// <param name="methodToCall"></param>
	public static void SubscribeToChanges(int playerIndex, IntValueDelegate methodToCall)
	{
	    // This overload is chosen by its IntValueDelegate parameter and registers for planet
	    // switches only.
	    PlanetSwitchDelegates[playerIndex] += methodToCall;
	}


    #endregion


    #region System

    /// <summary>
    /// Updates data on which planet a player is on.
    /// </summary>
    /// <param name="playerIndex_"></param>
    /// <param name="planetID_"></param>
    public static void SetPlanet(int playerIndex_, int planetID_)
    {
        // The planet is stored before invoking, so a subscriber that calls GetPlanet sees the new
        // ID. Subscribers receive only the new ID, not the previous one.
        PlanetPlayerIsOn[playerIndex_] = planetID_;
	    PlanetSwitchDelegates[playerIndex_].Invoke(planetID_);
	}

	/// <summary>
	/// Returns current planet a player is on.
	/// </summary>
	/// <param name="playerIndex_"></param>
	/// <returns></returns>
	public static int GetPlanet(int playerIndex_)
    {
        // A player whose planet was never set, or was set before Reset, reads as 0.
        return PlanetPlayerIsOn[playerIndex_];
    }

    /// <summary>
    /// Resets all variables and variable-specific delegates to default.
    /// </summary>
    public static void Reset()
	{
		//planet + player specific public variables
		Players = new Player[4];
		// Fresh arrays replace the old ones, so code still holding a reference to an earlier
		// public array such as Loot or PlayerDead keeps the stale array.
		Health = new float[] { 100, 100, 100, 100 };
		Shield = new float[4];
		Loot = new float[4];
		WeaponName = new string[] { "", "", "", "" };
		Heat = new float[4];
		Overheated = new bool[4];
		Charge = new float[4];
		PlayerColors = new Color[] { Color.white, Color.white, Color.white, Color.white };
		PlayerDead = new bool[4];
		//private planet data
		PlanetPlayerIsOn = new int[4];

		// Replacing the delegate arrays drops every earlier subscription, and components get no
		// further notifications until they subscribe again.
		HealthDelegates = new ValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
		ShieldDelegates = new ValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
		LootDelegates = new ValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
		WeaponDelegates = new StringValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
		HeatDelegates = new ValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
		OverheatedDelegates = new BoolDelegate[] { (a) => { }, (a) => { }, (a) => { }, (a) => { } };
		ChargeDelegates = new ValueDelegate[] { (a, b) => { }, (a, b) => { }, (a, b) => { }, (a, b) => { } };
		ColorDelegates = new ColorValueDelegate[] { (a) => { }, (a) => { }, (a) => { }, (a) => { } };
		DeathDelegates = (a, b) => { };
		//PlanetData
		PlanetSwitchDelegates = new IntValueDelegate[] { (a) => { }, (a) => { }, (a) => { }, (a) => { } };
	}

	#endregion


	#region Shared variables
	/// <summary>
	/// Planet and player specific enums.
	/// </summary>
	public enum Values
    {
		/// <summary>
		/// Selects one of the five float arrays in GetInfo, SetInfo, IncreaseInfo and
		/// SubscribeToChanges.
		/// </summary>
		Health,
		Shield,
		Loot,
		Heat,
		Charge
	}

	public enum Weapons
	{
		PrimaryWeapon,
		SecondaryWeapon
	}

	public enum StringValues
	{
		WeaponName
	}

	public enum ColorValues
	{
		PrimaryColor,
		SecondaryColor
	}
	#endregion


	#region Player specific data functions

	/// <summary>
	/// Returns the information of the selected value.
	/// </summary>
	/// <param name="playerIndex"></param>
	/// <param name="infoObject"></param>
	/// <returns></returns>
	public static float GetInfo(int playerIndex, Values infoObject)
    {
        switch (infoObject)
        {
			case Values.Health:
				return Health[playerIndex];
			case Values.Shield:
				return Shield[playerIndex];
			case Values.Loot:
				return Loot[playerIndex];
			case Values.Heat:
				return Heat[playerIndex];
			case Values.Charge:
				return Charge[playerIndex];
			default:
				Debug.LogError("Invalid info object supplied");
				// The default branch is reached only when an out-of-range integer is cast to
				// Values. It logs an error and returns 0.
				return 0;
        }
    }

	/// <summary>
	/// Sets the information of the selected value to a given new value.
	/// </summary>
	/// <param name="playerIndex"></param>
	/// <param name="infoObject"></param>
	/// <param name="newValue"></param>
	public static void SetInfo(int playerIndex, Values infoObject, float newValue)
    {
        switch (infoObject)
        {
			case Values.Health:
				// The old value is captured before the overwrite so the delegate receives (new,
				// old). For example, setting health 100 to 70 calls subscribers with (70, 100).
				// Values are stored unclamped, so negative numbers or numbers above 100 are kept
				// as given.
				float oldHealth = Health[playerIndex];
				Health[playerIndex] = newValue;
				HealthDelegates[playerIndex](Health[playerIndex], oldHealth);
				break;
			case Values.Shield:
				float oldShield = Shield[playerIndex];
				Shield[playerIndex] = newValue;
				ShieldDelegates[playerIndex](Shield[playerIndex], oldShield);
				break;
			case Values.Loot:
				float oldLoot = Loot[playerIndex];
				Loot[playerIndex] = newValue;
				LootDelegates[playerIndex](Loot[playerIndex], oldLoot);
				break;
			case Values.Heat:
				float oldHeat = Heat[playerIndex];
				Heat[playerIndex] = newValue;
				HeatDelegates[playerIndex](Heat[playerIndex], oldHeat);
				break;
			case Values.Charge:
				float oldCharge = Charge[playerIndex];
				Charge[playerIndex] = newValue;
				ChargeDelegates[playerIndex](Charge[playerIndex], oldCharge);
				break;
			default:
				Debug.LogError("Invalid info object supplied");
				break;
        }
    }

	public static void SetInfo(int playerIndex, StringValues infoObject, string newValue)
	{
		switch (infoObject)
		{
			case StringValues.WeaponName:
				// Listeners get (new name, old name), and null is stored as given.
				string oldName = WeaponName[playerIndex];
				WeaponName[playerIndex] = newValue;
				WeaponDelegates[playerIndex](WeaponName[playerIndex], oldName);
				break;
			default:
				Debug.LogError("Invalid info object supplied");
				break;
		}
	}

	public static void SetInfo(int playerIndex, ColorValues infoObject, Color newValue)
	{
		switch (infoObject)
		{
			case ColorValues.PrimaryColor:
				// Only PrimaryColor is handled here; SecondaryColor falls to the default branch
				// and logs an error. Subscribers receive just the new color.
				PlayerColors[playerIndex] = newValue;
				ColorDelegates[playerIndex](PlayerColors[playerIndex]);
				break;
			default:
				Debug.LogError("Invalid info object supplied");
				break;
		}
	}

	public static void SetInfo(int playerIndex, bool overheated)
	{
        // Stores the flag and notifies first. A warning sound event is then posted on the player's
        // game object only when the flag is true, which requires Players[playerIndex] to be
        // non-null.
        Overheated[playerIndex] = overheated;
		OverheatedDelegates[playerIndex](overheated);
		if (overheated)
			AkSoundEngine.PostEvent("Play_Warning", Players[playerIndex].gameObject);
    }

	public static void PlayerDied(int playerIndex, bool isDead)
	{
		// A copy is taken before the change so subscribers can compare. For example, if player 1
		// dies, the old array is {F,F,F,F} and the new is {F,T,F,F}. The new array passed is the
		// live PlayerDead, so a subscriber writing to it alters the stored state.
		bool[] oldDeathInfo = new bool[] { PlayerDead[0], PlayerDead[1], PlayerDead[2], PlayerDead[3] };
		PlayerDead[playerIndex] = isDead;
		DeathDelegates(PlayerDead, oldDeathInfo);

		// Runs on every call, including when isDead is false.
		EvaluateGameOver();
	}

	static void EvaluateGameOver()
	{
		for (int i = 0; i < 4; i++)
		{
			// Returns as soon as one registered living player is found. Null slots are skipped, so
			// with no players registered the game-end path runs.
			if (Players[i] != null && !PlayerDead[i])
				return;
		}

		// Runs again on each later PlayerDied call while everyone stays dead, so end-of-game
		// listeners and the sound can fire more than once.
		PlanetData.GameEndDelegate(false);
		AkSoundEngine.PostEvent("Set_Game_Lose", GlobalEmitter.emitter);
        MonoBehaviour.print("EVERYONE IS DEAD! GAME OVER!");
	}

    /// <summary>
    /// Increases the information of the selected value with the given amount.
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="infoObject"></param>
    /// <param name="amount"></param>
    public static void IncreaseInfo(int playerIndex, Values infoObject, float amount)
    {
		switch (infoObject)
		{
			case Values.Health:
				float oldHealth = Health[playerIndex];
				// Adds the amount, and a negative amount lowers the value. For example, heat 40
				// plus 15 gives 55 and subscribers get (55, 40). No upper or lower limit is
				// applied.
				Health[playerIndex] += amount;
				HealthDelegates[playerIndex](Health[playerIndex], oldHealth);
				break;
			case Values.Shield:
				float oldShield = Shield[playerIndex];
				Shield[playerIndex] += amount;
				ShieldDelegates[playerIndex](Shield[playerIndex], oldShield);
				break;
			case Values.Loot:
				float oldLoot = Loot[playerIndex];
				Loot[playerIndex] += amount;
				LootDelegates[playerIndex](Loot[playerIndex], oldLoot);
				break;
			case Values.Heat:
				float oldHeat = Heat[playerIndex];
				Heat[playerIndex] += amount;
				HeatDelegates[playerIndex](Heat[playerIndex], oldHeat);
				break;
			case Values.Charge:
				float oldCharge = Charge[playerIndex];
				Charge[playerIndex] += amount;
				ChargeDelegates[playerIndex](Charge[playerIndex], oldCharge);
				break;
			default:
				Debug.LogError("Invalid info object supplied");
				break;
		}
	}

    #endregion


    #region Player specific data delegates

    /// <summary>
    /// Subscribes a method to the corresponding delegate of the given value.
    /// This method will be called whenever the corresponding value for the given player is changed.
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="infoObject"></param>
    /// <param name="methodToCall"></param>
    public static void SubscribeToChanges(int playerIndex, Values infoObject, ValueDelegate methodToCall)
    {
        // Adding the same method twice makes it run twice per change, and there is no matching
        // unsubscribe in this class.
        switch (infoObject)
        {
			case Values.Health:
				HealthDelegates[playerIndex] += methodToCall;
				break;
			case Values.Shield:
				ShieldDelegates[playerIndex] += methodToCall;
				break;
			case Values.Loot:
				LootDelegates[playerIndex] += methodToCall;
				break;
			case Values.Heat:
				HeatDelegates[playerIndex] += methodToCall;
				break;
			case Values.Charge:
				ChargeDelegates[playerIndex] += methodToCall;
				break;
			default:
				Debug.LogError("Invalid info object supplied");
				break;
        }
    }

	public static void SubscribeToChanges(int playerIndex, StringValues infoObject, StringValueDelegate methodToCall)
	{
		switch (infoObject)
		{
			case StringValues.WeaponName:
				WeaponDelegates[playerIndex] += methodToCall;
				break;
			default:
				Debug.LogError("Invalid info object supplied");
				break;
		}
	}

	public static void SubscribeToChanges(int playerIndex, ColorValues infoObject, ColorValueDelegate methodToCall)
	{
		switch (infoObject)
		{
			case ColorValues.PrimaryColor:
				ColorDelegates[playerIndex] += methodToCall;
				break;
			default:
				Debug.LogError("Invalid info object supplied");
				break;
		}
	}

	public static void SubscribeToChanges(int playerIndex, BoolDelegate methodToCall)
	{
		// This overload is chosen by its BoolDelegate parameter and registers for overheat changes
		// of one player.
		OverheatedDelegates[playerIndex] += methodToCall;
	}

	public static void SubscribeToChanges(BoolArrayWithOldDelegate methodToCall)
	{
		// Death subscriptions are global rather than per player and fire for any player's change.
		DeathDelegates += methodToCall;
	}

    #endregion
}
