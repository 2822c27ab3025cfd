using UnityEngine;

public class Float : MonoBehaviour {

    //Enable Float
    public bool Active = true;
    //Allow user to select which space the object passes its value
    enum FrameOfReference { World, Local };
    [SerializeField]
    FrameOfReference WorldOrLocal = FrameOfReference.Local;
    //Allow user to select a curve to follow over the desired period of time
    [SerializeField]
    AnimationCurve FloatCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    //User select the time it takes the float animation to complete one full cycle in seconds
    [SerializeField]
    float Speed = 1f;
    //Float offset, highest point or max distance in object local units. i.e how far the object
    //moves from the original hovering object position
    [SerializeField]
    Vector3 FloatOffset;
    //This is done to retain the original position
    //Timer incrementally iterated by Time.deltaTime for the float curve evaluate function
    //It constantly adds up real time unit amount to the next float evaluate function
    private Vector3 StartingPosition;
    private float FloatTimer;
 
 
//_________________________________________________________________________//
 
    //Lets user make the object begin hover at a specific time or keep the saved FloatTimer state
    public void StartFloating(float startTime)
    {
        FloatTimer = startTime;
        Active = true;
    }
    //Lets user stop the float behaviour or hover behaviour
    public void StopFloating()
    {
        // With the default curve, time 0.5 lands on the midpoint, which means no offset once
        // floating resumes; the object itself stays where it stopped.
        FloatTimer = 0.5f;
        Active = false;
    }
    //Lets user temporary pause the hover behaviour of the object with the float time
    //retained from when the function was called
    public void PauseFloating()
    {
        Active = false;
    }
    //Function lets user resume the hovering behaviour of the object with 
    //the saved float timer state
    public void ResumeFloating()
    {
        Active = true;
    }
    //Store the object's position in the chosen frame as the starting position
    void Start()
    {
        // Captured once, so moving the object after Start does not move the point it floats
        // around.
        StartingPosition = WorldOrLocal == FrameOfReference.World ? transform.position : transform.localPosition;
        //Set the animtion curve pre and post wrap mode to PingPong to
        //allow unity to fill in while evaluating values from the curve 
        FloatCurve.preWrapMode = WrapMode.PingPong;
        // PingPong lets the ever-growing timer bounce back through the curve instead of running
        // past its last key.
        FloatCurve.postWrapMode = WrapMode.PingPong;
    }
//________________________________________________________________________//
    void Update()
    {
        if (Active)
        {
            //Float timer adds a new real time frame to the evaluate function during 
            //every update loop updates by Time.deltaTime*
            FloatTimer += Time.deltaTime * Speed;
            //The float timer executes a evaluate function on the lastly saved 
            //FloatTimer state which in turn gives the FloatCurve the amount
            //of time to evaluate at, for an object to hover.
            float FloatValue = ((FloatCurve.Evaluate(FloatTimer) - 0.5f) * 2f);
 
            //Checks for the type of vector3 frame of reference selected by user
            //either local position or transform position in world units,
            //above the function executes the onscreen object float behaviour
            if (WorldOrLocal == FrameOfReference.Local)
            {
                // Curve output 0..1 becomes -1..1, so the object swings between StartingPosition
                // minus and plus FloatOffset; a curve value of 0.75 gives half the offset.
                transform.localPosition = StartingPosition + FloatOffset * FloatValue;
            }
            else
            {
                // This branch uses the raw 0..1 curve value times half the offset, so with
                // FloatOffset (0,2,0) it moves between the start and one unit up.
                transform.position = StartingPosition + (FloatOffset-(FloatOffset/2)) * FloatCurve.Evaluate(FloatTimer);
            }
        }
    }
}
