using UnityEngine;

public static class GlobalEmitter {

	/// <summary>
	/// Null until a GlobalEmitterManager's Start runs, so check before posting.
	/// </summary>
	public static GameObject emitter = null; // object all global sounds should be played off of

}
