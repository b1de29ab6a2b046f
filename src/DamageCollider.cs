using UnityEngine;
using Battle;
using Characters.Controller;
using Characters.CharacterPerson;

public abstract class DamageCollider : MonoBehaviour
{
    [SerializeField]
    public int damage;            // урон, наносимый при касании юнита

    [SerializeField]
    public bool isDamagEqualsHealth;  // нанести урон целиком

    /// <summary>
    /// Only the last unit hit is remembered, so a unit that touches twice in a row is damaged once,
    /// but alternating units are each damaged again.
    /// </summary>
    Transform oldTransform;       // последний юнит, получивший урон

    protected virtual void InitMethod()
    {
    }

    private void Awake()
    {
        InitMethod();
    }

    // при касании юнита наносит ему урон
    private void OnTriggerEnter(Collider other)
    {
        Vector3 damagePosition = transform.position;
        Transform unit = UnitHelper.GetUnit(other);
        // проверка на то что это юнит и урон ему еще не нанесен
        if ((unit == null) || (oldTransform == unit))
        {
            return;
        }

        IUnitController unitController = unit.GetComponent<IUnitController>();
        if (unitController.IsLive() == false)
        {
            return;
        }

        // In whole-health mode the stored damage value is overwritten with this unit's health and
        // kept for later hits.
        damage = (isDamagEqualsHealth == true) ? unitController.GetPersonCharacter().health : damage;

        unitController.Defence(damage, damagePosition, 0, 2f);

        // отображение числового значения нанесенного урона
        CreateText(damage, damagePosition, unitController.GetSide());

        oldTransform = unit;
    }

    // ТС метод проигрывает звук и показывает числовое значение отнятого урона
    protected void CreateText(int damage, Vector3 positionEnemy, bool defaultColor = true)
    {
        GameSound.Instance.PlayPresses();
        HashScoreText.Instance.ShowScoreText(damage, positionEnemy, defaultColor);
    }
}
