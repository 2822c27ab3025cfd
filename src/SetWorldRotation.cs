using UnityEngine;

public class SetWorldRotation : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // This runs every frame, cancelling any rotation inherited from parent objects.
        transform.rotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
	}
}
