/*
 * Caches this object's PlayerInput and clears the footstep flag; Update does nothing.
 */
using UnityEngine;

public class PlayerAudio : MonoBehaviour {
	
	PlayerInput input;
	bool footstepsPlaying;
	
	void Start () {
		input = GetComponent<PlayerInput>();	
		footstepsPlaying = false;
	}
	
	void Update () {
	
	}
}
