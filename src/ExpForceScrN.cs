/*
 * One frame after it starts, pushes every rigidbody within RadiusForce*Multiplier away from this
 * point. The impulse is scaled by each body's mass, so light and heavy bodies move alike, and cars
 * whose CrLScrN is Immortal are skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExpForceScrN : MonoBehaviour
{
    public float RadiusForce = 7f;
    public float explosionForce = 4f;
    public float Multiplier = 1f;

    private IEnumerator Start()
    {
        yield return null;
        float r = RadiusForce*Multiplier;
        Vector3 pos = transform.position;
        Collider[] cols = Physics.OverlapSphere(pos, r);
        List<Rigidbody> rigidbodies = new List<Rigidbody>();

        for (int i = cols.Length - 1; i >= 0; i--)
        {
            Rigidbody rb = cols[i].attachedRigidbody;
            // A body with several colliders appears once per collider, and the list stops it from
            // being pushed more than once.
            if (rb != null && !rigidbodies.Contains(rb))
            {
                rigidbodies.Add(rb);
                CrLScrN tmpLife = rb.GetComponent<CrLScrN>();
                if (tmpLife == null || !tmpLife.Immortal)
                {
                    rb.AddExplosionForce(rb.mass * explosionForce*Multiplier, pos, r, Multiplier, ForceMode.Impulse);
                }
            }
        }
    }
}
