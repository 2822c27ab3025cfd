/*
 * Loads the sound bank in Awake, makes this object the global emitter, and fades out all sound
 * when destroyed.
 */
using UnityEngine;

public class GlobalEmitterManager : MonoBehaviour {
	
	void Awake()
	{
		AudioSettings.LoadBank();	
	}
	
	// Use this for initialization
	void Start () {
		GlobalEmitter.emitter = gameObject;
	}
	
	void OnDestroy()
	{
		AkSoundEngine.PostEvent("Stop_AllSoundFadeOut",gameObject);		
	}
}
