using UnityEngine;

public class dltme : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Posts the event once, on this object, when it starts.
		AkSoundEngine.PostEvent("Play__3_pretty_cool",gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
