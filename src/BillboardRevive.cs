/*
 * Keeps a revive prompt turned toward a target each frame and destroys it once Owner is farther
 * than Radius away; Setup fills the fields and the label text, and must run before the first
 * Update.
 */
using UnityEngine;

public class BillboardRevive : MonoBehaviour {

    Transform Target;
    Vector3 Up;
    float Radius;
    Transform Owner;

    public void Setup(Vector3 up, Transform toFace, float value, float radius, Transform owner)
    {
        Target = toFace;
        Up = up;
        Radius = radius;
        Owner = owner;

        transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Press X to Revive\n+ " + value + "¢";

        FaceTarget();
    }
	
	// Update is called once per frame
	void Update () {
        FaceTarget();
	}


    void FaceTarget()
    {
        // Comparing squared distances avoids a square root.
        if ((Owner.position - this.transform.position).sqrMagnitude > Radius * Radius)
        {
            Destroy(this.gameObject);
            return;
        }

        transform.LookAt(Target, Up);
    }
}
