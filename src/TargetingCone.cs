/*
 * Stores a trigger cone's opening angle and length in its transform scale and lists the transforms
 * of colliders inside it. Length is scale z and the base width is scale x. Angle is 180° minus
 * twice atan(length / half width), so a length of 10 and a width of 20 give 90°. Setting either
 * value recomputes the width so the other stays fixed, and colliders entering or leaving add or
 * remove their transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetingCone : MonoBehaviour
{
    [SerializeField]
    private CameraManager CameraManager;

    [SerializeField]
    public List<Transform> ValidTargets;

    public float Angle
    {
        get
        {
            float width = transform.localScale.x;
            float baseAngle = Mathf.Atan(Length / (width / 2f)) * Mathf.Rad2Deg;
            float coneAngle = 180f - baseAngle * 2f;
            return coneAngle;
        }
        set
        {
            float baseAngle = (180f - value) / 2f;
            float tangent = Mathf.Tan(baseAngle * Mathf.Deg2Rad);
            float width = 2f * Length / tangent;
            transform.localScale = new Vector3(width, width, Length);
        }
    }

    public float Length
    {
        get
        {
            return transform.localScale.z;
        }
        set
        {
            float baseAngle = (180f - Angle) / 2f;
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, value);
            float tangent = Mathf.Tan(baseAngle * Mathf.Deg2Rad);
            float width = 2f * value / tangent;
            transform.localScale = new Vector3(width, width, value);
        }
    }

    void Start()
    {
        CameraManager = transform.root.GetComponent<CameraManager>();
    }

    void LateUpdate()
    {
    }

    void OnTriggerEnter(Collider collider)
    {
        ValidTargets.Add(collider.transform);
    }

    void OnTriggerExit(Collider collider)
    {
        ValidTargets.Remove(collider.transform);
    }
}
