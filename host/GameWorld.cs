// The game scene's world: the managers, the solar system with its planet and creature prefabs, events.
using UnityEngine;

public static partial class Scenes
{
    static void WorldResources()
    {
    }

    static void GameWorld(Transform playerSpawnpoints)
    {
    }
}
