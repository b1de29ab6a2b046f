/*
 * Stationary damage-over-time variant of Bomb. Start launches RepeatAttack, which pulses every
 * timeRepeatAttak seconds. Each pulse damages each live enemy unit in effectiveRadius once, then
 * clears the units set so the same units are hit again on the next pulse. The effect object is
 * spawned on the first damaging pulse and kept at the shell's position by Update. DestroyShell
 * removes the effect together with the shell instead of exploding.
 */
using System.Collections;
using Characters.CharacterPerson;
using Characters.Controller;
using UnityEngine;

/// <summary>
///     Мина грифера
/// </summary>
public class Checker : Bomb
{
    [SerializeField] private float timeRepeatAttak = 3;
    private bool isRunRepeatAttack;
    private GameObject checker;

    /// <summary>
    /// Only the prefab's own colliders are kept, so Run adds no enlarged trigger here.
    /// </summary>
    protected override void AddCollider()
    {
        //Ничего не делаем
    }

    protected override void Start()
    {
        base.Start();
        timeDestroy = timeExistence;
        isRunRepeatAttack = true;
        StartCoroutine(RepeatAttack());
    }

    protected IEnumerator RepeatAttack()
    {
        while (isRunRepeatAttack)
        {
            yield return new WaitForSeconds(timeRepeatAttak);

            // Damage stays 0 until Shell.Run sets it, so pulses before that only wait.
            if (damage < 1)
            {
                continue;
            }

            // The effect is spawned once, on the first damaging pulse, and reused after that.
            if (checker == null)
            {
                explosion.transform.position = transform.position;
                checker = Instantiate(explosion);
            }


            GameSound.Instance.PlayChecker();
            var colliders = Physics.OverlapSphere(transform.position, effectiveRadius);

            foreach (var collider in colliders)
            {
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
                    transform.position,
                    idUnit,
                    effectiveRadius);
                CreateText(damageScore, transformUnit.position, unitController.GetSide());
            }
            // Cleared after each pulse, so every pulse can hit the same units again.
            units.Clear();

        }
    }

    protected override void DestroyShell()
    {
        // Ends the while loop at its next check; destroying the object also stops its coroutines.
        isRunRepeatAttack = false;

        StopCoroutine(RepeatAttack());
        Destroy(checker);

        Destroy(gameObject);
    }

    protected override void Update()
    {
        base.Update();

        if (checker != null)
        {
            // Keeps the effect following the shell every frame.
            checker.transform.position = transform.position;
        }
    }
}
