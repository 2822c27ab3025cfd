using UnityEngine;

public class BackgroundMusic : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Posted once, on this object, in Awake; nothing here stops it.
		AkSoundEngine.PostEvent ("Play_LoopedGameMusic",gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
