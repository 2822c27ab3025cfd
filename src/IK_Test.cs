/*
 * Each IK pass, pulls the Animator's right hand to a target transform's position and rotation with
 * one shared weight; Start caches the Animator that OnAnimatorIK later uses.
 */
using UnityEngine;

public class IK_Test : MonoBehaviour
{
    
    private Animator Animator;

    [SerializeField]
    private Transform IK_Object;

    [SerializeField]
    private float IK_Weight = 1.0f;

    // Use this for initialization
    void Start()
    {
        Animator = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
	    
	}

    void OnAnimatorIK()
    {
        Animator.SetIKPositionWeight(AvatarIKGoal.RightHand, IK_Weight);
        Animator.SetIKPosition(AvatarIKGoal.RightHand, IK_Object.position);

        Animator.SetIKRotationWeight(AvatarIKGoal.RightHand, IK_Weight);
        // Multiplying on the right applies the -90 degree turn about the target's own Z axis, not
        // the world's.
        Animator.SetIKRotation(AvatarIKGoal.RightHand, 
            IK_Object.rotation*Quaternion.Euler(0.0f,0.0f,-90.0f));
    }
}
