using UnityEngine;

public class CameraAnchor : MonoBehaviour {
	[SerializeField]
	public float
		Distance = 1f,
			AngleUp = 1f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/// <summary>
/// An anchor that keeps Distance and AngleUp and adds a world object.
/// </summary>
public class WorldAnchor : CameraAnchor {
	[SerializeField]
	public GameObject 
		WorldPosition;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
