/*
 * Spawns a loot object when this object's Health reports death, puts it at a local offset, and
 * launches it away from the planet.
 */
using UnityEngine;

public class DropLootOnDeath : MonoBehaviour
{
	private Health
		Health;

	[SerializeField]
	private GameObject
		LootObject;
	[SerializeField]
	private Vector3
		LocalSpawnOffset;
	[SerializeField]
	private float
		LaunchSpeed;

	// Use this for initialization
	void Start ()
	{
		Health = GetComponent<Health> ();
		if (Health != null)
				Health.DeathDelagate += OnDeath;
	}

	void OnDeath ()
	{
		// The offset is turned from local into world space, so it follows this object's rotation.
		GameObject LootInstance = (GameObject)Instantiate (LootObject, transform.position + transform.TransformDirection (LocalSpawnOffset), transform.rotation);
		Rigidbody LootBody = LootInstance.GetComponent<Rigidbody> ();
		RespectPlanet respect = LootInstance.GetComponent<RespectPlanet> ();
		if (respect != null) {
			// The loot takes this object's planet, and its velocity is LaunchSpeed along the
			// loot's own direction away from that planet.
			respect.Planet = GetComponent<RespectPlanet>().Planet;
			if (LootBody != null)
				LootBody.velocity = -respect.VecToPlanet * LaunchSpeed;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
