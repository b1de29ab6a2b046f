/*
 * Area-damage shell. When it touches a unit, or its lifetime ends, it damages each live enemy unit
 * within effectiveRadius once, spawns an explosion effect and destroys itself. The units set,
 * created in Start, records the units already hit. This way a unit reached through several
 * colliders takes damage only once. Subclasses reuse the set and the same damage filter.
 */
using System.Collections.Generic;
using Characters.CharacterPerson;
using Characters.Controller;
using UnityEngine;
using UnityEngine.Assertions;

public class Bomb : Shell
{
    [SerializeField] protected GameObject explosion;

    /// <summary>
    ///     Список уже задетых юнитов, для исключения передачи урона один юнит 2 раза
    /// </summary>
    protected HashSet<Transform> units;

    /// <summary>
    /// Used both as the overlap sphere radius and as the last argument of each unit's Defence call.
    /// </summary>
    public float effectiveRadius = 5;

    /// <summary>
    /// Seconds before the spawned explosion instance is destroyed.
    /// </summary>
    protected float timeDestroy = 5;

    protected virtual void Start()
    {
        units = new HashSet<Transform>();
    }

    /// <summary>
    ///     Добавляем коллайдер к снаряду для увеличения вероятности срабатывания
    /// </summary>
    protected override void AddCollider()
    {
        var sphereCollider = GetComponent<SphereCollider>();
        var radius = sphereCollider.radius;

        var otherSphereCollider = gameObject.AddComponent<SphereCollider>();
        // Adds a trigger sphere one unit wider than the existing collider, so a radius of 0.5
        // gives 1.5. A SphereCollider must already be on the object.
        otherSphereCollider.radius = radius + 1;
        otherSphereCollider.isTrigger = true;
    }

    protected override void Damage(Transform transformUnit)
    {
        // Any qualifying touch detonates the bomb, so damage comes from the sphere in DestroyShell
        // rather than only from the touched unit.
        DestroyShell();
    }

    protected override void DestroyShell()
    {
        GameSound.Instance.PlayExplosion();

        var colliders = Physics.OverlapSphere(transform.position, effectiveRadius);

        foreach (var collider in colliders)
        {
            var transformUnit = UnitHelper.GetUnit(collider);

            if (transformUnit == null)
            {
                continue;
            }


            // A unit can own several colliders inside the sphere; skipping units already in the
            // set keeps it to one hit.
            if (units.Contains(transformUnit))
            {
                continue;
            }

            var unitController = transformUnit.GetComponent<IUnitController>();

            if (unitController.GetSide() == side)
            {
                continue;
            }

            if (!unitController.IsLive())
            {
                continue;
            }

            // Marked before damage is applied, so later colliders of the same unit are skipped.
            units.Add(transformUnit);

            var damageScore = unitController.Defence(
                damage,
                transform.position,
                idUnit,
                effectiveRadius
            );
            CreateText(damageScore, transformUnit.position, unitController.GetSide());
        }


        explosion.transform.position = transform.position;

        // The force is set on the prefab before cloning, so the new instance starts with the
        // shell's damage as its force.
        explosion.GetComponent<ExplosionPhysicsForce>().explosionForce = damage;

        var explosionInstance =
            Instantiate(explosion);

        Destroy(explosionInstance, timeDestroy);

        Destroy(gameObject);
    }
}
