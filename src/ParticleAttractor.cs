using UnityEngine;

/// <summary>
/// Holds references only; it has no behaviour of its own.
/// </summary>
public class ParticleAttractor : MonoBehaviour {
    [SerializeField]
    public GameObject ParticleObject;
    [HideInInspector]
    public ParticleSystem ParticleSystem;
    [HideInInspector]
    public Particle[] Particles;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
