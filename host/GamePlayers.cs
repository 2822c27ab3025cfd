// The game scene's players' side: the multiplayer manager, player, camera and HUD prefabs, pause menu.
using UnityEngine;

public static partial class Scenes
{
    static void PlayerResources()
    {
    }

    static Transform GamePlayers()
    {
        return Obj("PlayerSpawnpoints").transform;
    }
}
