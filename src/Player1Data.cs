using UnityEngine;

/// <summary>
/// Player one's data for the single-player end screen (GameEnd), read from PlayerData.
/// </summary>
public class Player1Data : MonoBehaviour
{
    /// <summary>
    /// Player one's loot as PlayerData holds it now.
    /// </summary>
    public float Loot
    {
        get { return PlayerData.GetInfo(0, PlayerData.Values.Loot); }
    }
}
