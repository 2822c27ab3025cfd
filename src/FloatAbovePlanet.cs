using UnityEngine;

public class FloatAbovePlanet : MonoBehaviour
{
    [SerializeField, Tooltip("The value that will be added to the object to make it float")]
    private float FloatHeightOffset;
    private RespectPlanet RespectPlanet;
    [SerializeField, Tooltip("The curve that will be used to modify the height value")]
    AnimationCurve FloatCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    [SerializeField, Tooltip("The speed at which the height value will be modified")]
    private float FloatSpeed = 1.0f;
    void Start()
    {
        RespectPlanet = GetComponent<RespectPlanet>();

        // PingPong makes the curve run 0→1→0 after time 1, so the object bobs instead of snapping
        // back down.
        FloatCurve.preWrapMode = WrapMode.PingPong;
        FloatCurve.postWrapMode = WrapMode.PingPong;
    }

    // Update is called once per frame
    void Update()
    {
        // e.g. HeightToMaintain 10, offset 2, speed 1: the height rises from 10 to 12 by 1s, then
        // returns to 10 by 2s.
        RespectPlanet.Height = RespectPlanet.HeightToMaintain + FloatHeightOffset * FloatCurve.Evaluate(Time.time * FloatSpeed);
    }
}
