using UnityEngine;

public class WormSM : InputBase
{


    /// <summary>
    /// Starts in Turn. No transitions are registered and nothing here changes state.
    /// </summary>
    private void Awake()
    {
        InitializeStateMachine<WormStates>(WormStates.Turn);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
