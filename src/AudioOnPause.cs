/*
 * Pauses and resumes every AudioSource on this object when the MessageManager on the
 * "Manager"-tagged object sends Pause or Unpause. The handler is registered on channel 9 in Start
 * and removed with the same handler and channel in OnDestroy.
 */
using UnityEngine;

public class AudioOnPause : MonoBehaviour {
	
	MessageManager Messenger;
	AudioSource[] MyAudio;
	
	// Use this for initialization
	void Start () {
		//Register this message
		Messenger = GameObject.FindGameObjectWithTag ("Manager").GetComponent<MessageManager> ();
		
		//Register with the module
		if (Messenger != null) {
			Messenger.Register(OnMessage, 9);	
		}
		MyAudio = GetComponents<AudioSource> ();
	}
	
	public void OnMessage(MESSAGE msg, GameObject sender, GenericData data)
	{
		if (msg == MESSAGE.Pause) {
			for(int i =0; i < MyAudio.Length; i++) {
				MyAudio[i].Pause ();	
			}
		}
		
		else if (msg == MESSAGE.Unpause) {
			for(int j =0; j < MyAudio.Length; j++) {
				MyAudio[j].UnPause ();
			}
		}
	}
	
	void OnDestroy ()
	{
		if (Messenger != null) {
			Messenger.Unregister(OnMessage, 9);	
		}
	}
}
