using UnityEngine;

/// <summary>
/// Only stores settings. Nothing in this class reads them.
/// </summary>
public class EnvironmentObject : MonoBehaviour
{
    public MeshRenderer ObjectMeshRenderer;
    public MeshRenderer DirtMeshRenderer;

    public float ObjectSaturation;
    public float ObjectValue;
    [Range(0, 1)]
    public float ObjectEmissiveMultiplier;

    public float DirtSaturation;
    public float DirtValue;
    [Range(0, 1)]
    public float DirtEmissiveMultiplier;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
