/*
 * Tints its UI Image once at start with its player's colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour
{
    public int PlayerIndex;

    void Start()
    {
        GetComponent<Image>().color = PlayerData.PlayerColors[PlayerIndex];
    }
}
