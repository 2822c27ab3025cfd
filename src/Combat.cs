/*
 * Deals area damage on a cooldown: each frame adds elapsed time to AttackTimer, and once
 * EnemyInput.Shoot is set and the timer exceeds TimeBetweenAttacks, Attack resets the timer and
 * hits the Health of nearby colliders. On frames with no attack, AttackPoint goes back to the
 * origin, and the gizmo sphere is drawn there.
 */
using UnityEngine;

public class Combat : MonoBehaviour
{
    private EnemyInput EnemyInput;
    [SerializeField] private float AttackSize;
    [SerializeField] private float TimeBetweenAttacks;
    [SerializeField] private Vector3 AttackOffset;
    [SerializeField] private float Damage;
    [SerializeField] private bool ScaleDamageWithSize;
    private float AttackTimer;
    private Vector3 AttackPoint;


    private void Start()
    {
        this.EnemyInput = GetComponent<EnemyInput>();
    }

    private void Update()
    {
        AttackTimer += Time.deltaTime;
        if (EnemyInput.Shoot && AttackTimer > TimeBetweenAttacks)
        {
            Attack();
        }

        else
        {
            AttackPoint = Vector3.zero;
        }
    }

    private void Attack()
    {
        AttackTimer = 0;
        // The offset is scaled by the z scale and turned into world space, so larger objects
        // strike farther out.
        AttackPoint = transform.position + transform.TransformDirection(AttackOffset * transform.localScale.z);
        // Only bit 9 is set, so only layer 9 colliders are found.
        int PlayerLayerMask = 1 << 9;
        Collider[] DamageableObjects = Physics.OverlapSphere(AttackPoint, AttackSize / 2, PlayerLayerMask, QueryTriggerInteraction.Ignore);
        foreach (Collider DamageableObject in DamageableObjects)
        {
            float finalDamage = (ScaleDamageWithSize) ? Damage * transform.localScale.z : Damage;
            DamageableObject.GetComponent<Health>().DecreaseHealth(finalDamage);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(AttackPoint, AttackSize / 2);
    }
}
