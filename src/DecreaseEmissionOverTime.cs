/*
 * Fades the emission rate of every child ParticleSystem along EmissionCurve over Duration seconds,
 * scaling from the first system's starting constantMax rate, so all children share one value each
 * frame.
 */
using UnityEngine;

public class DecreaseEmissionOverTime : MonoBehaviour {
    public AnimationCurve EmissionCurve = AnimationCurve.EaseInOut(0, 1, 1, 0);
    public float Duration = 10;
    private float StartingEmission;

    private ParticleSystem[] ParticleSystems;

    private float Timer;

    // Use this for initialization
    void Start ()
    {
        ParticleSystems = GetComponentsInChildren<ParticleSystem>();
        StartingEmission = ParticleSystems[0].emission.rate.constantMax;
	}

    void SetEmission(float newEmission)
    {
        foreach (ParticleSystem ps in ParticleSystems)
        {
            // The rate curve is a struct, so the edited copy must be assigned back to em.rate to
            // take effect.
            var em = ps.emission;
            var rateOverTime = em.rate;
            rateOverTime.constantMax = newEmission;
            em.rate = rateOverTime;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        Timer += Time.deltaTime;

        // With the default curve and Duration 10, after 5 seconds the curve gives 0.5, halving the
        // starting rate.
        float newEmission = StartingEmission * EmissionCurve.Evaluate(Timer / Duration);
        SetEmission(newEmission);
    }
}
