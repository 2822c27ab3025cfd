using UnityEngine;

public class ParticleTest : MonoBehaviour {
	ParticleSystem ParticleSystem;
	// Use this for initialization
	void Start () {
		ParticleSystem = this.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
        // Builds a rotation facing along the object's up, with forward as up, so particles follow
        // its orientation.
        Vector3 angle = Quaternion.LookRotation(transform.up, transform.forward).eulerAngles;
        // startRotation3D takes radians, hence the conversion from Euler degrees.
        ParticleSystem.startRotation3D = angle * Mathf.Deg2Rad;
    }
}
