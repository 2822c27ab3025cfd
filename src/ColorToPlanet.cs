/*
 * At start, recolors MeshToRecolor to match the planet referenced by a RespectPlanet on this
 * GameObject, copying its base and emission colors slightly brighter.
 */
using UnityEngine;

public class ColorToPlanet : MonoBehaviour
{
    public SkinnedMeshRenderer MeshToRecolor;

    void Start()
    {
        MeshRenderer PlanetMesh = GetComponent<RespectPlanet>().Planet.GetComponent<MeshRenderer>();
        Color PlanetColor = PlanetMesh.material.color;
        Color PlanetEmission = PlanetMesh.material.GetColor("_EmissionColor");

        float H, S, V;
        Color.RGBToHSV(PlanetColor, out H, out S, out V);
        // Working in HSV keeps hue and saturation; only brightness rises, e.g. V 0.5 becomes
        // 0.525.
        MeshToRecolor.material.color = Color.HSVToRGB(H, S, V + 0.025f);

        Color.RGBToHSV(PlanetEmission, out H, out S, out V);
        MeshToRecolor.material.SetColor("_EmissionColor", Color.HSVToRGB(H, S, V + 0.025f));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
