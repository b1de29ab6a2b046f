/*
 * Caches a unit's transform with its AbstractAIController and IUnitController, looked up once;
 * UnitManager steers targets through controller and checks life and side through character.
 */
using UnityEngine;
using Characters.Controller;

namespace Battle
{
    public class UnitDescripter
    {
        public UnitDescripter(Transform transform)
        {
            this.transform = transform;
            controller = transform.GetComponent<AbstractAIController>();
            character = transform.GetComponent<IUnitController>();
        }

        public Transform transform { get; private set; }
        public AbstractAIController controller { get; private set; }
        public IUnitController character { get; private set; }
    }
}
