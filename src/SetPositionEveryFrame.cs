/*
 * Each frame moves this object toward Position in world or parent-local space, covering
 * InterpolationSpeed × deltaTime of the remaining gap.
 */
using UnityEngine;

public class SetPositionEveryFrame : MonoBehaviour 
{

    public enum Relativity
    {
        World,
        Local
    };

    public Vector3 Position;

    public Relativity WorldOrLocal = Relativity.World;
    public float InterpolationSpeed = 1.0f;
   // Use this for initialization
	void Start () 
    {
       
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if( WorldOrLocal == Relativity.World )
        {
            // E.g. speed 1 at 60 fps closes about 1/60 of the gap per frame, approaching Position
            // without exactly reaching it.
            transform.position = Vector3.Lerp( transform.position, Position, InterpolationSpeed * Time.deltaTime );
        }
        else
        {
            transform.localPosition = Vector3.Lerp( transform.localPosition, Position, InterpolationSpeed * Time.deltaTime);
        }
	}
}
