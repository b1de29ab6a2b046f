/*
 * Applies a one-time impulse explosion force to every rigidbody near this object, waiting one
 * frame and then scaling radius and force by the sibling ParticleSystemMultiplier's multiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionPhysicsForce : MonoBehaviour
{
    public float explosionForce = 4f;

    IEnumerator Start ()
    {
        yield return null; // wait a frame for the other components to initialize

        var multiplier = GetComponent<ParticleSystemMultiplier>().multiplier;
        // With multiplier 2, the radius is 10, the force is 8 and the upward modifier is 2.
        var r = 5f * multiplier;
        Collider[] cols = Physics.OverlapSphere(transform.position, r);
        // Tracks rigidbodies already pushed, so a body with several colliders in range gets the
        // impulse once.
        var rigidbodies = new HashSet<Rigidbody>();

        for (var index = 0; index < cols.Length; index++)
        {
            var rb = cols[index].attachedRigidbody;

            if (rb != null && !rigidbodies.Contains(rb))
            {
                rigidbodies.Add(rb);

                rb.AddExplosionForce(explosionForce * multiplier, transform.position, r, multiplier, ForceMode.Impulse);
            }
        }
    }
}
