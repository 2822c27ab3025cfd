// Plain stand-in for the Wwise sound engine: AkSoundEngine, AkGameObj and AkBankManager only record what they are told.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    // Every posted event name in order, and beside it (same index) the GameObject it was posted on (null allowed).
    public static readonly List<string> PostedEvents = new List<string>();
    public static readonly List<GameObject> PostedEventObjects = new List<GameObject>();

    // The last value set for each RTPC name, whatever the GameObject; and per GameObject when one was given.
    public static readonly Dictionary<string, float> RTPCValues = new Dictionary<string, float>();
    public static readonly Dictionary<GameObject, Dictionary<string, float>> GameObjectRTPCValues = new Dictionary<GameObject, Dictionary<string, float>>();

    private static uint lastPlayingID;

    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
    {
        PostedEvents.Add(in_pszEventName);
        PostedEventObjects.Add(in_gameObjectID);
        return ++lastPlayingID;
    }

    public static void SetRTPCValue(string in_pszRtpcName, float in_value)
    {
        RTPCValues[in_pszRtpcName] = in_value;
    }

    public static void SetRTPCValue(string in_pszRtpcName, float in_value, GameObject in_gameObjectID)
    {
        RTPCValues[in_pszRtpcName] = in_value;
        if (ReferenceEquals(in_gameObjectID, null))
        {
            return;
        }
        if (!GameObjectRTPCValues.TryGetValue(in_gameObjectID, out Dictionary<string, float> values))
        {
            values = new Dictionary<string, float>();
            GameObjectRTPCValues[in_gameObjectID] = values;
        }
        values[in_pszRtpcName] = in_value;
    }
}

public class AkGameObj : MonoBehaviour
{
}

public static class AkBankManager
{
    // Every bank name LoadBank was given, in order.
    public static readonly List<string> LoadedBanks = new List<string>();

    public static void LoadBank(string name)
    {
        LoadedBanks.Add(name);
    }
}
