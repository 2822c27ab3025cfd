/*
 * Moves, rotates and grows the object every physics step by fixed amounts.
 */
using UnityEngine;

public class Move : MonoBehaviour {

    public enum Relativity
    {
		World,
		Local
    }
    public Relativity MovementRelativity;

    public Vector3 Movement = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 RotationalMovement = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 ScaleTransformation = new Vector3(0.0f, 0.0f, 0.0f);

    // Use this for initialization
    void Start ()
    {
	
	}

    /// <summary>
    /// Each rate is per 1/60 s because the step multiplies by fixedDeltaTime * 60: at a 0.02 s step
    /// everything is applied times 1.2. In Local mode TransformDirection turns Movement into the
    /// object's current facing.
    /// </summary>
    void FixedUpdate()
    {
		if(MovementRelativity == Relativity.World)
			this.transform.position += Movement * Time.fixedDeltaTime * 60.0f;
		else
			this.transform.position += (transform.TransformDirection(Movement)) * Time.fixedDeltaTime * 60.0f;
		this.transform.Rotate(RotationalMovement * Time.fixedDeltaTime * 60.0f);
        this.transform.localScale += ScaleTransformation * Time.fixedDeltaTime * 60.0f;
	}
}
