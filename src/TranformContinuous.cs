/*
 * Changes its transform every frame: it moves by PositionChange per second, grows its scale by
 * ScaleChange per second and turns toward the fixed rotation RotationChange at one degree per
 * second. WorldOrLocal chooses world or local space for position and rotation; scale always
 * changes locally.
 */
using UnityEngine;

public class TranformContinuous : MonoBehaviour
{
    [SerializeField]
    public Vector3 PositionChange;
    [SerializeField]
    public Vector3 RotationChange;
    [SerializeField]
    public Vector3 ScaleChange;
    [SerializeField]
    private FrameOfReference WorldOrLocal = FrameOfReference.Local;

    void Start()
    {
    }

    void Update()
    {
        if (WorldOrLocal == FrameOfReference.World)
        {
            transform.position += PositionChange * Time.deltaTime;
        }
        else
        {
            transform.localPosition += PositionChange * Time.deltaTime;
        }

        if (WorldOrLocal == FrameOfReference.World)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(RotationChange), Time.deltaTime);
        }
        else
        {
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(RotationChange), Time.deltaTime);
        }

        transform.localScale += ScaleChange * Time.deltaTime;
    }

    private enum FrameOfReference
    {
        World = 0,
        Local = 1,
    }
}
