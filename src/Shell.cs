/*
 * Base projectile. Run stores the damage, side and owner id, enables the lifetime countdown and
 * adds an enlarged trigger through AddCollider. Update calls DestroyShell once lifeTime exceeds
 * timeExistence. OnTriggerEnter resolves the touched unit and skips missing units, the unit just
 * hit, allies and dead units. It hands any other unit to Damage, which damages it, shows the score
 * text and destroys the shell. Subclasses override AddCollider, Damage and DestroyShell.
 */
using UnityEngine;
using Characters.Controller;
using Battle;
using Characters.CharacterPerson;

/// <summary>
///     Базовый класс для всех снарядов
/// </summary>
public class Shell : MonoBehaviour
{
    /// <summary>
    /// Mine compares collider tag hashes against this value.
    /// </summary>
    public static int HASH_CODE_TAG_SHELL = "Shell".GetHashCode();

    protected int damage;

    /// <summary>
    /// Team flag; units with the same side are skipped by every damage path here.
    /// </summary>
    protected bool side;

    /// <summary>
    /// Passed unchanged to each unit's Defence call.
    /// </summary>
    protected int idUnit;

    /// <summary>
    ///     Время существовая снаряда
    /// </summary>
    public float timeExistence;

    [SerializeField] private GameObject scoreTextTemplate;

    private float lifeTime;
    /// <summary>
    /// The last unit damaged; a repeated trigger from that same unit is ignored.
    /// </summary>
    private Transform oldTransform;
    /// <summary>
    /// Stays false until Run, so a shell that was never launched does not count down in Update.
    /// </summary>
    private bool isRun;

    public void Run(int damage, bool side, int idUnit)
    {
        isRun = true;
        this.damage = damage;
        this.side = side;
        this.idUnit = idUnit;

        AddCollider();
    }

    /// <summary>
    ///     Добавляем коллайдер к снаряду для увеличения вероятности срабатывания
    /// </summary>
    protected virtual void AddCollider()
    {
        var boxCollider = GetComponent<BoxCollider>();
        var size = boxCollider.size;

        var otherBoxCollider = gameObject.AddComponent<BoxCollider>();
        // The trigger box is 0.2 larger on each axis, so 1×1×1 becomes 1.2×1.2×1.2. A BoxCollider
        // must already be on the object.
        otherBoxCollider.size = size + Vector3.one * 0.2f;
        otherBoxCollider.isTrigger = true;
    }

    protected virtual void Update()
    {
        if (!isRun)
        {
            return;
        }

        // Checked before this frame's time is added, so destruction comes one frame after lifeTime
        // passes timeExistence.
        if (lifeTime > timeExistence)
        {
            DestroyShell();
            // Cleared so the check does not repeat while Destroy waits for the end of the frame.
            isRun = false;
        }

        lifeTime += Time.deltaTime;
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        var transformUnit = UnitHelper.GetUnit(other);
        if (transformUnit == null || oldTransform == transformUnit)
        {
            return;
        }

        var unitController = transformUnit.GetComponent<IUnitController>();

        if (unitController.GetSide() == side)
        {
            return;
        }

        if (!unitController.IsLive())
        {
            return;
        }

        Damage(transformUnit);
        // Recorded only after the unit has passed every check and been handed to Damage.
        oldTransform = transformUnit;
    }

    protected virtual void Damage(Transform transformUnit)
    {
        var unitController =
          transformUnit.GetComponent<ThirdPersonCharacter>();

        if (unitController.GetSide() == side)
        {
            return;
        }

        if (!unitController.IsLive())
        {
            return;
        }

        GameSound.Instance.PlayAttack();
        var damageScore = unitController.Defence(
            damage,
            transform.position,
            idUnit,
            3);

        CreateText(damageScore, transformUnit.position, unitController.GetSide());
        // A plain shell is used up by its first hit.
        DestroyShell();
    }


    protected virtual void DestroyShell()
    {
        Destroy(gameObject);
    }

    protected void CreateText(int damage, Vector3 positionEnemy, bool defaultColor = true)
    {
        // Callers pass the hit unit's side as defaultColor.
        HashScoreText.Instance.ShowScoreText(damage, positionEnemy, defaultColor);
    }
}
