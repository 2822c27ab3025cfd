/*
 * Moves the object toward Target by giving the NavMeshAgent found in Start a fresh destination
 * each physics step.
 */
using UnityEngine;

public class AiInput : InputBase
{
    [SerializeField] private Transform Target;
    private NavMeshAgent NavMeshAgent;


    private void Start()
    {
        NavMeshAgent = GetComponent<NavMeshAgent>();
    }

    private void FixedUpdate()
    {
        NavMeshAgent.SetDestination(Target.position);
    }
}
