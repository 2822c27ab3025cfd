/*
 * Scatters detail prefabs over a spherical planet until a target share of its surface is covered.
 * GenerateAssets picks one non-empty group for the whole call and draws a size class from the
 * normalized weights. It then finds a point on the sphere clear of earlier objects and places a
 * random prefab of that group there, standing on the surface. Each object is tinted with the given
 * hue and its footprint is added to the coverage total.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetAssetGenerator : MonoBehaviour
{
    [SerializeField]
    public GameObject[] GroupOne_DetailObjects;
    public float AdditionalRotationDegreeOne = 0.0f;
    [SerializeField]
    public GameObject[] GroupTwo_DetailObjects;
    public float AdditionalRotationDegreeTwo = 0.0f;
    [SerializeField]
    public GameObject[] GroupThree_DetailObjects;
    public float AdditionalRotationDegreeThree = 0.0f;
    [SerializeField]
    public GameObject[] GroupFour_DetailObjects;
    public float AdditionalRotationDegreeFour = 0.0f;
    public bool SmallObjectsUseColliders = false;
    [Range(0,0.3f)]
    public float objectDensity = 0.2f;
    public float minScale = 0.75f;
    public float medScale = 1.0f;
    public float maxScale = 1.25f;
    public bool MediumObjectsUseColliders = true;

    [Range(0, 1)]
    public float WeightSmall = 0.5f;
    [Range(0, 1)]
    public float WeightMedium = 0.33f;
    [Range(0, 1)]
    public float WeightLarge = 0.16f;

    /// <summary>
    /// Position relative to the planet centre, plus the scale that the spacing test uses as the
    /// object's size.
    /// </summary>
    private struct objectLoc
    {
        public Vector3 pos;
        public float sclXZ;
    }

	void Awake ()
	{

	}

    public void GenerateAssets(float hue)
    {
        GameObject planetOrigin = this.gameObject;

        //Types of Objects to Generate.
        int numOfObjectSets = 0;
        if (GroupOne_DetailObjects.Length > 0)
            numOfObjectSets++;
        if (GroupTwo_DetailObjects.Length > 0)
            numOfObjectSets++;
        if (GroupThree_DetailObjects.Length > 0)
            numOfObjectSets++;
        if (GroupFour_DetailObjects.Length > 0)
            numOfObjectSets++;
        // Without a filled group there is nothing to place.
        if (numOfObjectSets == 0)
            return;
        // The chosen index counts non-empty groups, so each empty group at or before it moves it
        // on to the next group.
        int assetTypeGenerate = Random.Range(0, numOfObjectSets);
        // With One and Three empty and Two and Four filled there are two sets. A draw of 0 becomes
        // 1 (group Two); a draw of 1 becomes 2, then 3 (group Four).
        if (GroupOne_DetailObjects.Length == 0)
            assetTypeGenerate++;
        if (assetTypeGenerate >= 1 && GroupTwo_DetailObjects.Length == 0)
            assetTypeGenerate++;
        if (assetTypeGenerate >= 2 && GroupThree_DetailObjects.Length == 0)
            assetTypeGenerate++;


        //Generate Weights
        float totWeight = WeightSmall + WeightMedium + WeightLarge;
        // Normalizing makes the weights sum to 1 so they split one 0..1 draw: 0.5, 0.33 and 0.16
        // become about 0.505, 0.333 and 0.162. The fields themselves are overwritten, so later
        // calls see the normalized values.
        WeightSmall /= totWeight;
        WeightMedium /= totWeight;
        WeightLarge /= totWeight;
        // The radius is taken as half of localScale.x, so a scale of 10 gives radius 5 and an area
        // of about 314.16.
        float planetSurfaceArea = 4.0f * Mathf.PI * (planetOrigin.transform.localScale.x / 2.0f) * (planetOrigin.transform.localScale.x / 2.0f);

        List<objectLoc> objectLocs = new List<objectLoc>();
        float MarkerSurfaceArea = 0.0f;
        // With an area of 314.16 and density 0.2, the loop runs until the sum of scl squared
        // reaches about 62.8, roughly 63 objects of scale 1.
        while (MarkerSurfaceArea < objectDensity)
        {
            //Generate our Scale first.
            float objectRand = Random.Range(0.0f, 1.0f);
            float scl = 0.0f;
            // Each size class takes a band of the minScale..maxScale span. With the defaults,
            // small gives 0.75 to 0.85, medium 0.95 to 1.05 and large 1.15 to 1.25.
            if (objectRand <= WeightSmall)
            {
                //Generate Between minScale and maxScale
                scl = minScale + (maxScale - minScale) * Random.Range(0.0f, 0.2f);
            }
            else if (objectRand <= WeightSmall + WeightMedium)
            {
                //Generate Between minScale and maxScale
                scl = medScale + (maxScale - minScale) * Random.Range(-0.1f, 0.1f);
            }
            else
            {
                //Generate Between minScale and maxScale
                scl = maxScale - (maxScale - minScale) * Random.Range(0.0f, 0.2f);
            }
            //Test to see if there is space.
            Vector3 genPos = Random.onUnitSphere;
            // A random point on the sphere surface, relative to the planet centre; the world
            // position is added only after spacing is settled.
            genPos *= (planetOrigin.GetComponent<Transform>().localScale.x / 2.0f);

            bool genSpace = false;
            // Each pass checks the candidate against all stored objects. Any overlap moves it and
            // forces another full pass, so placement ends only after a pass with no overlap.
            while (genSpace == false)
            {
                genSpace = true;
                for (int i = 0; i < objectLocs.Count; i++)
                {
                    // Two objects overlap when their distance is under the mean of their scales;
                    // scales 1.0 and 0.8 must be at least 0.9 apart.
                    if (Vector3.Distance(objectLocs[i].pos, genPos) < ((objectLocs[i].sclXZ + scl) / 2.0f))
                    {
                        // The candidate is pushed along a random direction in the X-Z plane by the
                        // sum of both scales, then renormalized and rescaled back onto the sphere
                        // surface.
                        float Angle = UnityEngine.Random.Range(0.0f, 6.2831f);
                        Vector2 anglesAdded;
                        anglesAdded.x = Mathf.Cos(Angle);
                        anglesAdded.y = Mathf.Sin(Angle);
                        anglesAdded *= scl + objectLocs[i].sclXZ;
                        genPos.x += anglesAdded.x;
                        genPos.z += anglesAdded.y;
                        genPos.Normalize();
                        genPos *= (planetOrigin.GetComponent<Transform>().localScale.x / 2.0f);
                        genSpace = false;
                    }
                }
            }
            // Stored before the planet's world position is added, so all spacing tests compare
            // planet-relative points.
            objectLoc loc;
            loc.pos = genPos;
            loc.sclXZ = scl;
            objectLocs.Add(loc);


            GameObject detailPrefab = null;
            switch (assetTypeGenerate)
            {
                case 0:
                    detailPrefab = GroupOne_DetailObjects[Random.Range(0, GroupOne_DetailObjects.Length)];
                    break;
                case 1:
                    detailPrefab = GroupTwo_DetailObjects[Random.Range(0, GroupTwo_DetailObjects.Length)];
                    break;
                case 2:
                    detailPrefab = GroupThree_DetailObjects[Random.Range(0, GroupThree_DetailObjects.Length)];
                    break;
                case 3:
                    detailPrefab = GroupFour_DetailObjects[Random.Range(0, GroupFour_DetailObjects.Length)];
                    break;
			}
			genPos += planetOrigin.GetComponent<Transform>().position;
			GameObject objectPlaced = (GameObject)Instantiate(detailPrefab, genPos, UnityEngine.Random.rotationUniform);
            // The prefab's own scale is multiplied by scl, so a prefab at scale 2 drawn at 0.8
            // ends at 1.6.
            objectPlaced.transform.localScale = new Vector3(objectPlaced.transform.localScale.x * scl, objectPlaced.transform.localScale.y * scl, objectPlaced.transform.localScale.z * scl);
            // up points from the object toward the planet centre. LookAt along the old forward,
            // projected onto the tangent plane, with -up as the hint, stands the object upright
            // while keeping its random heading.
            Vector3 up = planetOrigin.transform.position - objectPlaced.transform.position;
            objectPlaced.transform.LookAt(objectPlaced.transform.position + Vector3.ProjectOnPlane(objectPlaced.transform.forward, up), -up);

            // Each prefab needs an EnvironmentObject on its root; its saturation, value and
            // emissive multiplier shape the colour, while the hue is shared across the call.
            // Reading .material gives each placed renderer its own material instance.
            EnvironmentObject environmentObject = objectPlaced.GetComponent<EnvironmentObject>();
            environmentObject.ObjectMeshRenderer.material.SetColor("_Color", Color.HSVToRGB(hue, environmentObject.ObjectSaturation, environmentObject.ObjectValue));
            environmentObject.ObjectMeshRenderer.material.SetColor("_EmissionColor", Color.HSVToRGB(hue, environmentObject.ObjectSaturation * environmentObject.ObjectEmissiveMultiplier, environmentObject.ObjectValue * environmentObject.ObjectEmissiveMultiplier));

            // The dirt renderer is optional and is tinted the same way only when assigned.
            if(environmentObject.DirtMeshRenderer != null )
            {
                environmentObject.DirtMeshRenderer.material.SetColor("_Color", Color.HSVToRGB(hue, environmentObject.DirtSaturation, environmentObject.DirtValue));
                environmentObject.DirtMeshRenderer.material.SetColor("_EmissionColor", Color.HSVToRGB(hue, environmentObject.DirtSaturation * environmentObject.DirtEmissiveMultiplier, environmentObject.DirtValue * environmentObject.DirtEmissiveMultiplier));
            }

            // Per-group jitter adds up to plus or minus the group's degrees on each Euler axis; a
            // value of 0 or below keeps the surface-aligned rotation.
            switch (assetTypeGenerate)
            {
                case 0:
                    if (AdditionalRotationDegreeOne > 0.0f)
                        objectPlaced.transform.rotation = Quaternion.Euler(objectPlaced.transform.rotation.eulerAngles.x + Random.Range(-AdditionalRotationDegreeOne, AdditionalRotationDegreeOne),
                            objectPlaced.transform.rotation.eulerAngles.y + Random.Range(-AdditionalRotationDegreeOne, AdditionalRotationDegreeOne),
                            objectPlaced.transform.rotation.eulerAngles.z + Random.Range(-AdditionalRotationDegreeOne, AdditionalRotationDegreeOne));
                    break;
                case 1:
                    if (AdditionalRotationDegreeTwo > 0.0f)
                        objectPlaced.transform.rotation = Quaternion.Euler(objectPlaced.transform.rotation.eulerAngles.x + Random.Range(-AdditionalRotationDegreeTwo, AdditionalRotationDegreeTwo),
                            objectPlaced.transform.rotation.eulerAngles.y + Random.Range(-AdditionalRotationDegreeTwo, AdditionalRotationDegreeTwo),
                            objectPlaced.transform.rotation.eulerAngles.z + Random.Range(-AdditionalRotationDegreeTwo, AdditionalRotationDegreeTwo));
                    break;
                case 2:
                    if (AdditionalRotationDegreeThree > 0.0f)
                        objectPlaced.transform.rotation = Quaternion.Euler( objectPlaced.transform.rotation.eulerAngles.x + Random.Range(-AdditionalRotationDegreeThree, AdditionalRotationDegreeThree),
                                                                            objectPlaced.transform.rotation.eulerAngles.y + Random.Range(-AdditionalRotationDegreeThree, AdditionalRotationDegreeThree),
                                                                            objectPlaced.transform.rotation.eulerAngles.z + Random.Range(-AdditionalRotationDegreeThree, AdditionalRotationDegreeThree) );
                    break;
                case 3:
                    if (AdditionalRotationDegreeFour > 0.0f)
                        objectPlaced.transform.rotation = Quaternion.Euler( objectPlaced.transform.rotation.eulerAngles.x + Random.Range(-AdditionalRotationDegreeFour, AdditionalRotationDegreeFour),
                                                                            objectPlaced.transform.rotation.eulerAngles.y + Random.Range(-AdditionalRotationDegreeFour, AdditionalRotationDegreeFour),
                                                                            objectPlaced.transform.rotation.eulerAngles.z + Random.Range(-AdditionalRotationDegreeFour, AdditionalRotationDegreeFour));
                    break;
            }

            // The size class is read again from objectRand. The second test also holds for small
            // draws, so a small object keeps its collider only when both flags are true, and large
            // objects always keep theirs. Only the first Collider found on the object or its
            // children is disabled.
            if (SmallObjectsUseColliders == false && objectRand <= WeightSmall)
            {
                objectPlaced.GetComponentInChildren<Collider>().enabled = false;
            }
            else if (MediumObjectsUseColliders == false && objectRand <= WeightSmall + WeightMedium)
            {
                objectPlaced.GetComponentInChildren<Collider>().enabled = false;
            }


            // Footprint is the square of the scale the spacing test uses, so the prefab's own scale
            // counts toward neither.
            MarkerSurfaceArea += (scl * scl) / planetSurfaceArea;
        }
    }
}
