/*
 * Adds a trigger sphere with radius 0.05 above the object's SphereCollider, so contact fires
 * DamageCollider's trigger handler.
 */
using UnityEngine;

public class DamageColliderSphere : DamageCollider
{
    protected override void InitMethod()
    {
        SphereCollider sphere = GetComponent<SphereCollider>();
        SphereCollider volume = gameObject.AddComponent<SphereCollider>();
        volume.radius = sphere.radius + 0.05f;
        volume.isTrigger = true;
    }
}
