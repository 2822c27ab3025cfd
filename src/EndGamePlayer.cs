/*
 * Dresses a player model in the materials of the player at winningPlayerIndex and sets the
 * Animator's Dead flag when planets were not cleared.
 */
using UnityEngine;

public class EndGamePlayer : MonoBehaviour
{
    public Animator Animator;
    public Material[] PlayerMaterials = new Material[4];
    public Material[] PlayerHelmetMaterials = new Material[4];

    // Use this for initialization
    void Start ()
    {
		
	}
	
	public void SetUpPlayer(int winningPlayerIndex, bool planetsCleared)
    {
        SkinnedMeshRenderer skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        // Renderer materials change only by assigning a whole array; slots 0 and 1 are kept, and
        // slots 2 and 3 take that index's helmet and body materials.
        skinnedMeshRenderer.materials = new Material[4]
        {
            skinnedMeshRenderer.materials[0], skinnedMeshRenderer.materials[1], PlayerHelmetMaterials[winningPlayerIndex], PlayerMaterials[winningPlayerIndex]
        };
        Animator.SetBool("Dead", !planetsCleared);
    }
}
