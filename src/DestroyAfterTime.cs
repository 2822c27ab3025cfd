/*
 * Destroys its GameObject TimeBeforeDestroy seconds after Start; the default 0 means no delay.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    [SerializeField]
    private float TimeBeforeDestroy = 0;

    // Use this for initialization
    void Start()
    {
        Destroy(this.gameObject, TimeBeforeDestroy);
    }
}
