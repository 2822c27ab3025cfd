/*
 * Value type holding one planet's ID, scene objects, progress flags, neighbour list and map
 * position; its methods only set flags.
 */
using UnityEngine;
using System.Collections.Generic;

public struct Planet
{
	//Unique identifier for the planet
	public int PlanetID;

    public GameObject fillerObject;
    public GameObject planetObject;

	public bool active;
	public bool discovered;
	public bool discoverable;
    public bool cleared;

	public List<int> adjacentPlanets;

	public Vector2 position;

	public List<GameObject> enemiesOnPlanet;

	public void SetActive()
	{
		active = true;
	}

	public void SetInactive()
	{
		active = false;
	}

	/// <summary>
	/// As Planet is a struct, these setters change only the copy they are called on.
	/// </summary>
	public void SetDiscoverable()
	{
		discoverable = true;
	}

	public void SetDiscovered()
	{
		discovered = true;
	}
}
