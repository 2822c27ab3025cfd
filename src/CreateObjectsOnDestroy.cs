using UnityEngine;

/// <summary>
/// Creates ObjectsToCreate where this object stood when it is destroyed, with its rotation. Nothing
/// is created once OnLoadingScene has been called or the application is quitting, so unloading a
/// scene leaves no stray objects; whoever loads a scene calls OnLoadingScene first (GameEnd does).
/// </summary>
public class CreateObjectsOnDestroy : MonoBehaviour
{
    [SerializeField]
    private GameObject[] ObjectsToCreate;

    private bool IsSceneUnloading = false;

    /// <summary>
    /// Tells this object that its scene is about to unload, so its destruction creates nothing.
    /// </summary>
    public void OnLoadingScene()
    {
        IsSceneUnloading = true;
    }

    private void OnApplicationQuit()
    {
        IsSceneUnloading = true;
    }

    private void OnDestroy()
    {
        if (IsSceneUnloading || ObjectsToCreate == null)
        {
            return;
        }

        foreach (GameObject obj in ObjectsToCreate)
        {
            if (obj != null)
            {
                Instantiate(obj, transform.position, transform.rotation);
            }
        }
    }
}
