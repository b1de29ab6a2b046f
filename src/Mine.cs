/*
 * Bomb variant with a taller trigger box that also triggers other bombs. On destruction it damages
 * live enemy units in effectiveRadius, as Bomb does. For each Shell-tagged collider carrying
 * another Bomb, it sets that bomb's timeExistence to 0. A running bomb then detonates from its own
 * Update shortly after.
 */
using Characters.CharacterPerson;
using Characters.Controller;
using UnityEngine;

/// <summary>
///     Мина (Кабан)
/// </summary>
public class Mine : Bomb
{
    /// <summary>
    ///     Добавляем коллайдер к снаряду для увеличения вероятности срабатывания
    /// </summary>
    protected override void AddCollider()
    {
        var boxCollider = GetComponent<BoxCollider>();
        var size = boxCollider.size;

        var otherBoxCollider = gameObject.AddComponent<BoxCollider>();
        // The trigger box grows by 0.5 on each axis and by 10 more in height, so a 1×1×1 box
        // becomes 1.5×11.5×1.5.
        otherBoxCollider.size = size + Vector3.one * 0.5f + Vector3.up * 10;
        otherBoxCollider.isTrigger = true;
    }

    protected override void DestroyShell()
    {
        GameSound.Instance.PlayExplosion();
        // The position is cached once and used for the overlap, the damage origin and the
        // explosion.
        var pos = transform.position;
        var colliders = Physics.OverlapSphere(pos, effectiveRadius);

        foreach (var collider in colliders)
        {
            // The tag is compared by its hash against the precomputed Shell tag hash.
            if (collider.transform.tag.GetHashCode() == HASH_CODE_TAG_SHELL)
            {
                var shell = collider.transform.GetComponent<Bomb>();

                // Excludes this mine, since its own collider also lies inside the sphere.
                if (shell != null && shell != this)
                {
                    shell.timeExistence = 0;
                }

                // Shell-tagged colliders are never treated as units.
                continue;
            }

            var transformUnit = UnitHelper.GetUnit(collider);

            if (transformUnit == null)
            {
                continue;
            }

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

            units.Add(transformUnit);

            var damageScore = unitController.Defence(
                damage,
                pos,
                idUnit,
                effectiveRadius
            );
            CreateText(damageScore, transformUnit.position, unitController.GetSide());
        }


        explosion.transform.position = pos;

        explosion.GetComponent<ExplosionPhysicsForce>().explosionForce = damage;

        var explosionInstance =
            Instantiate(explosion);

        Destroy(explosionInstance, timeDestroy);

        Destroy(gameObject);
    }
}
