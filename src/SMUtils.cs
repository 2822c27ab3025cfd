/*
 * Static helpers that state-machine objects use to sense what is ahead, find the nearest target
 * and deal area damage through physics queries.
 */
using UnityEngine;

public static class SMUtils
{

    public static void CheckForward(GameObject obj, float forwardCheck)
    {
        InputBase inputs = obj.GetComponent<InputBase>();

        // A zero distance leaves Jump untouched.
        if (forwardCheck == 0.0f) { return; }
        LayerMask mask = 1 << 10;

        // Casts from half a unit up, on layer 10 only, with the length scaled by the object's z
        // scale; a hit sets Jump.
        if (Physics.Raycast(obj.transform.position + obj.transform.up * 0.5f, obj.transform.forward, forwardCheck * obj.transform.lossyScale.z, mask))
        {
            inputs.Jump = true;
        }
        else
        {
            inputs.Jump = false;
        }
    }
    /// <summary>
    /// Picks the nearest non-null target by squared distance and tests it against the squared
    /// range: a SensingDistance of 5 gives 25. vecToTarget is written only when true is returned.
    /// </summary>
    public static bool CheckForTargets(GameObject obj, ref Vector3 vecToTarget, float SensingDistance, Transform[] Targets)
    {
        float closest = Mathf.Infinity;
        int closestIndex = 0;
        Vector3 diff = Vector3.zero;
        for (int idx = 0; idx < Targets.Length; idx++)
        {
            if (Targets[idx] == null)
            {
                continue;
            }
            diff = Targets[idx].transform.position - obj.transform.position;

            if (diff.sqrMagnitude < closest)
            {
                closest = diff.sqrMagnitude;
                closestIndex = idx;
            }
            else
            {
                continue;
            }

        }

        if (closest < SensingDistance * SensingDistance)
        {
            // If the nearest target is dead, the call fails without trying farther targets.
            if (Targets[closestIndex].root.GetComponent<Health>().IsDead)
            {
                Debug.Log("DEAD");
                return false;
            }
            vecToTarget = Targets[closestIndex].position - obj.transform.position;
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void Attack(GameObject obj, Vector3 attackOffset, float attackSize, bool scaleDamageWithSize, float damage)
    {
        Vector3 attackPos = obj.transform.position;
        // The offset scales with z scale and turns into world space.
        attackPos += obj.transform.TransformDirection(attackOffset * obj.transform.localScale.z);

        LayerMask mask = 1 << 9;

        // Radius is half of attackSize; this checks layer 9 only and skips triggers.
        Collider[] hits = Physics.OverlapSphere(attackPos, (attackSize / 2), mask, QueryTriggerInteraction.Ignore);
        foreach (Collider hit in hits)
        {
            // With scaling on, damage 10 at z scale 2 deals 20.
            float tempDamage = scaleDamageWithSize ? damage * obj.transform.localScale.z : damage;
            hit.GetComponent<Health>().DecreaseHealth(tempDamage);
        }
    }
}
