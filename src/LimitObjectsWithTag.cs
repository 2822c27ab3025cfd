/*
 * Every CheckTime seconds, counts the objects carrying ObjectTag and destroys the first one
 * returned when there are more than Limit. Timer starts at 0, so the first check runs on the first
 * frame.
 */
using UnityEngine;

public class LimitObjectsWithTag : MonoBehaviour
{

    [SerializeField]
    private string ObjectTag;

    [SerializeField]
    private int Limit;

	[Tooltip("How ofen we check to see if the total number of objects has exceeded the limit")]
    [SerializeField]
    private float CheckTime;

    private float Timer;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Timer -= Time.deltaTime;

        if (Timer <= 0)
        {
            Timer = CheckTime;
            GameObject[] allObjectsWithTag = GameObject.FindGameObjectsWithTag(ObjectTag);

            if (allObjectsWithTag.Length > Limit)
            {
                // Only one object goes per check, so with Limit 10 and 13 objects, three checks
                // pass before the count is back to 10.
                Destroy(allObjectsWithTag[0]);
            }
        }
    }
}
