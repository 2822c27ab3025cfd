using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Marks where a player appears and which Planet they start on. FindObjectsOfType order decides
/// each point's index.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    [SerializeField]
    public GameObject Planet;
    [SerializeField]
    private Mesh DebugMesh;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDrawGizmos()
    {
        // Editor-only outline drawn at the point's position, rotation and scale.
        Gizmos.DrawWireMesh(DebugMesh, transform.position, transform.rotation, transform.lossyScale);
    }
}
