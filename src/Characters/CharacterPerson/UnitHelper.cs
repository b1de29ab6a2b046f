/*
 * Treats a collider as a unit when its own transform's tag hashes the same as "Unit", returning
 * that transform, or null otherwise; parent transforms are not checked.
 */
using UnityEngine;

namespace Characters.CharacterPerson
{
    public class UnitHelper
    {
        public static readonly int HASH_CODE_TAG_UNIT = "Unit".GetHashCode();
        public UnitHelper()
        {

        }

        public static Transform GetUnit(Collider collider)
        {
            var t = collider.transform;
            return t.tag.GetHashCode() == HASH_CODE_TAG_UNIT ? t : null;
        }
    }
}
