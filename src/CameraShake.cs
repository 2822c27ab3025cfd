/*
 * Shakes the assigned camera's GameObject in local space through iTween, scaled per axis by
 * ShakeAmount, for ShakeDuration seconds, each time ShakeCamera is called.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

    [SerializeField] private Camera MainCamera;

    [SerializeField] private Vector3 ShakeAmount = new Vector3(0.5f, 0.25f, 0.5f);
    [SerializeField] private float ShakeDuration = 0.35f;

	public void ShakeCamera(){
		iTween.ShakePosition(this.MainCamera.gameObject, iTween.Hash("name", "CameraShakeAnimation", "amount", ShakeAmount, "time", ShakeDuration, "islocal", true, "orienttopath", true));
	}
} // EOM
