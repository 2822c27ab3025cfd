/*
 * Each frame, finds dead players within InteractRadius of this object's root, shows a revive
 * marker over each, and on Interact revives them. It also moves a rounded share of the dead
 * player's loot to the reviver. Markers are kept per PlayerIndex in a four-slot array, so indexes
 * must be 0 to 3, and each slot holds at most one marker.
 */
using UnityEngine;

public class RevivePlayer : MonoBehaviour
{
    private Object NotificationPrefab;
    private GameObject[] myNotification = new GameObject[4];

    private Player player;
    private InputBase myInput;

    public float InteractRadius = 3.5f;
    public float RatioToTake = 0.2f;
    public float HeightOffset = 3.5f;

	// Use this for initialization
	void Start ()
    {
        player = transform.root.GetComponent<Player>();
        myInput = transform.root.GetComponent<InputBase>();
        NotificationPrefab = Resources.Load("Prefabs/ReviveIndicator");
	}
	
	// Update is called once per frame
	void Update ()
    {
        Collider[] targets = Physics.OverlapSphere(transform.root.position, InteractRadius);

        foreach (var target in targets)
        {
            // Skips this object's own collider; the sphere is centred on the root.
            if (target == this.gameObject.GetComponent<Collider>())
            {
                continue;
            }

            Player dude = target.GetComponent<Player>();
            Health dudeHealth = target.GetComponent<Health>();
            if (dude == null || dudeHealth == null)
            {
                continue;
            }

            if (!dudeHealth.IsDead)
            {
                continue;
            }
            
            float otherHaveLoot = PlayerData.GetInfo(dude.PlayerIndex, PlayerData.Values.Loot);
            otherHaveLoot *= RatioToTake;
            // Rounds to a multiple of 5. Example: 137 loot at ratio 0.2 gives 27.4, then 5.48,
            // rounded to 5, giving 25.
            otherHaveLoot = Mathf.Round(otherHaveLoot / 5.0f) * 5.0f;

            if (myNotification[dude.PlayerIndex] == null)
            {
                // toPlanet points from the dead player to the reviver's planet, so subtracting it
                // places the marker HeightOffset units above the dead player, facing away from the
                // planet.
                Vector3 toPlanet = (transform.root.GetComponent<RespectPlanet>().Planet.transform.position - dude.transform.root.position);
                myNotification[dude.PlayerIndex] = Instantiate(NotificationPrefab, dude.transform.root.position - toPlanet.normalized * HeightOffset, transform.rotation) as GameObject;
                myNotification[dude.PlayerIndex].GetComponent<BillboardRevive>().Setup(-toPlanet.normalized, transform.root.GetComponent<CameraTarget>().CameraManager.Camera.transform, otherHaveLoot, InteractRadius * 1.41f, transform.root);
            }

            // Checked inside the loop, so one press revives every dead player in range that frame.
            if (myInput.Interact)
            {
                if (myNotification[dude.PlayerIndex] != null)
                {
                    Destroy(myNotification[dude.PlayerIndex]);
                }

                dudeHealth.Revive();

                // The reviver gains exactly what the revived player loses.
                PlayerData.IncreaseInfo(player.PlayerIndex, PlayerData.Values.Loot, otherHaveLoot);
                PlayerData.IncreaseInfo(dude.PlayerIndex, PlayerData.Values.Loot, -otherHaveLoot);
            }
        }

    }
}
