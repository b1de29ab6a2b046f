/*
 * Adds a trigger box 0.05 larger per axis than the object's BoxCollider, so contact fires
 * DamageCollider's trigger handler.
 */
using UnityEngine;

public class DamageColliderBox : DamageCollider
{
    protected override void InitMethod()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        BoxCollider volume = gameObject.AddComponent<BoxCollider>();
        volume.size = box.size + new Vector3(0.05f, 0.05f, 0.05f);
        volume.isTrigger = true;
    }
}
