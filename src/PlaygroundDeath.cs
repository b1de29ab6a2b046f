/*
 * Trigger zone: a live unit entering it gets Defence with its full health value, and the entering
 * collider's object is destroyed whether or not it belongs to a unit.
 */
using Characters;
using UnityEngine;

public class PlaygroundDeath : MonoBehaviour
{
    protected virtual void OnTriggerEnter(Collider other)
    {
        var unit = Characters.CharacterPerson.UnitHelper.GetUnit(other);
        if (unit != null)
        {
            var unitController = unit.GetComponentInChildren<Characters.Controller.IUnitController>();

            if (unitController.IsLive())
            {
                unitController.Defence(unitController.GetPersonCharacter().health, unitController.GetPosition(), 0);
            }
        }
        Destroy(other.gameObject);
    }
}
