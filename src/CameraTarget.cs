using UnityEngine;

/// <summary>
/// Holds a CameraManager reference and has no behaviour of its own.
/// </summary>
public class CameraTarget : MonoBehaviour
{
    public CameraManager CameraManager;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
