/*
 * Pickup that, when hit by a collider carrying a Player, adds Value to that player's Loot in
 * PlayerData, plays a coin sound and destroys itself.
 */
using UnityEngine;

public class LootObject : MonoBehaviour
{
    [SerializeField]
    private int Value;

	// Use this for initialization
	void Start ()
    {
	    
	}

    void OnCollisionEnter(Collision collision)
    {
        Player player = collision.collider.GetComponent<Player>();

        if (player != null)
        {
            PlayerData.IncreaseInfo(player.PlayerIndex, PlayerData.Values.Loot, Value);

            AkSoundEngine.PostEvent("Play_CoinPickup", GlobalEmitter.emitter);

            Destroy(gameObject);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
