/*
 * Destroys the meteor on its first collision, playing an explosion sound there, or once it leaves
 * a sphere of radius LevelEdge around the world origin, which is checked each frame.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MeteorLogic : MonoBehaviour {

    public AudioClip explosionSfx;
    public float LevelEdge;

    void Update()
    {
        CheckBounds();
        Vector3 direction = this.gameObject.GetComponent<Rigidbody>().velocity;
        direction.Normalize();
        Vector3 position = this.transform.position;
        RaycastHit planetHit;
        if (Physics.Raycast(position, direction, out planetHit) == true)
        {
        }
    }


    void OnCollisionEnter (Collision colEvent)
    {
        // Play explosion SFX
        AudioSource.PlayClipAtPoint(explosionSfx, transform.position);

        // Clean up
        Destroy(gameObject);
    }

    void CheckBounds()
    {
        // Comparing squared values avoids a square root; with LevelEdge 100, any position beyond
        // 100 units from the origin qualifies.
        if (this.transform.position.sqrMagnitude > LevelEdge * LevelEdge)
        {
            Destroy(gameObject);
        }
    }

}
