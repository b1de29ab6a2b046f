/*
 * Parents a unit to this object while its collider is inside the trigger, so the unit moves along,
 * and detaches it to the scene root on exit.
 */
using Characters.CharacterPerson;
using UnityEngine;

public class Carousel : MonoBehaviour
{
	private void OnTriggerEnter (Collider other)
	{
		Transform unit = UnitHelper.GetUnit (other);
		if (unit != null)
			unit.parent = transform;
	}

	private void OnTriggerExit (Collider other)
	{
		Transform unit = UnitHelper.GetUnit (other);
		if (unit != null)
			unit.parent = null;
	}
}
