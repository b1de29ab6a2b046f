/*
 * A bomb that explodes when it touches a collider tagged Fire: it damages each live unit within
 * effectiveRadius, shows the damage, spawns an explosion effect and destroys its parent object.
 */
using System.Collections.Generic;
using UnityEngine;
using Battle;
using Characters.Controller;
using Characters.CharacterPerson;

public class BombFuseController : MonoBehaviour
{
    [SerializeField]
    private int _damage = 500;

    [SerializeField]
    private GameObject _explosion;
    public float effectiveRadius = 15f;

    /// <summary>
    /// If several colliders resolve to the same unit transform, this set keeps that unit from being
    /// hit twice.
    /// </summary>
    private HashSet<Transform> _units;

    // Start is called before the first frame update
    void Start()
    {
        _units = new HashSet<Transform>();
    }

    //ТС метод вызывается при касании бомбы с огнем и запускает метод детонации   
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag.Equals("Fire") == true)
        {
            Detonation();
        }
    }

    // основной метод взрыва бомбы
    private void Detonation()
    {
        // перебирает юнитов в радиусе взрыва
        Collider[] collArray = Physics.OverlapSphere(transform.position, effectiveRadius);

        for (int i = 0; i < collArray.Length; i++)
        {
            Transform unit = UnitHelper.GetUnit(collArray[i]);

            if ((unit == null) || _units.Contains(unit) == true)
            {
                continue;
            }

            IUnitController unitController = unit.GetComponent<IUnitController>();

            if (unitController.IsLive() == false)
            {
                continue;
            }

            _units.Add(unit);
            // The returned amount of health removed is what the text shows, colored by the unit's
            // side.
            int subtractHealth = unitController.Defence(_damage, transform.position, 0, effectiveRadius);

            CreateText(subtractHealth, unit.position, unitController.GetSide());
        }

        _explosion.transform.position = transform.position;
        // The force is set on the referenced explosion before it is copied, so the new instance
        // carries the damage as its force.
        _explosion.GetComponent<ExplosionPhysicsForce>().explosionForce = _damage;
        GameObject go = Instantiate(_explosion);

        Destroy(go, 3);
        Destroy(transform.parent.gameObject);
    }

    // метод проигрывает звук и показывает значение нанесенного урона
    private void CreateText(int damage, Vector3 positionEnemy, bool defaultColor = true)
    {
        GameSound.Instance.PlayPresses();
        HashScoreText.Instance.ShowScoreText(damage, positionEnemy, defaultColor);
    }
}
