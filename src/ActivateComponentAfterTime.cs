/*
 * Counts TimeBeforeActivate down each frame and, once it reaches zero, enables
 * ComponentToActivate, or disables it when ActuallyDeactivate is set.
 */
using UnityEngine;

public class ActivateComponentAfterTime : MonoBehaviour
{
    public MonoBehaviour ComponentToActivate;
    public bool ActuallyDeactivate;
    public float TimeBeforeActivate = 1;
    private bool Done;
	void Start()
    {
		
	}
	
	// Update is called once per frame
	void Update()
    {
        if (Done)
            return;

        TimeBeforeActivate -= Time.deltaTime;
        if (TimeBeforeActivate <= 0)
        {
            // Setting Done first makes the enabled state change exactly once.
            Done = true;
            ComponentToActivate.enabled = !ActuallyDeactivate;
        }
    }
}
