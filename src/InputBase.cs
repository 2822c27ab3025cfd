/*
 * Holds one frame of input as plain fields on a state machine; SMUtils.CheckForward writes Jump.
 */
using UnityEngine;

public class InputBase : StateMachine
{
    [HideInInspector]
    public Vector3 Movement;
    [HideInInspector]
    public Vector2 Look;
    [HideInInspector]
    public bool Shoot;
    [HideInInspector]
    public bool Jump;
    [HideInInspector]
    public bool Interact;
    [HideInInspector]
    public bool sideLunge;
    [HideInInspector]
    public bool lunge;

    [HideInInspector]
    public bool ChangeCamZoomState;
}
