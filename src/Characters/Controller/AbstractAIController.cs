/*
 * Shared base for AI unit controllers: Start wires the unit controller and NavMeshAgent, then
 * calls the subclass Init, and Update runs the subclass Strategy every frame. Subclasses read the
 * protected target, agent, attack flag and stopping distance. SetTarget switches targets and
 * clears the attack flag, which ends a running Attack loop at its next check.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace Characters.Controller
{
    [RequireComponent(typeof(NavMeshAgent))]
    [RequireComponent(typeof(IUnitController))]
    public abstract class AbstractAIController : MonoBehaviour
    {
        [Header("Debug setting")]
        [SerializeField] private bool _isDebug;
        [SerializeField] private int _idunit;
        [SerializeField] private int _unitLevel;
        [SerializeField] protected Transform target;
        protected float stoppingDistance;
        protected bool isAttack;

        public IUnitController character { get; private set; }
        public IUnitController characterEnemy { get; private set; }
        protected NavMeshAgent agent { get; private set; }

        public bool IsAttack()
        {
            return isAttack;
        }

        private void DebugInit()
        {
            var characterCreateService = new CharacterPerson.PersonCharacterService();
            character.SetPersonCharacter(characterCreateService.CalculatePersonCharacterLevel(GameData.Instance.InitInfoPersonsCharacter[_idunit], _unitLevel));
            if (target != null)
            {
                SetTarget(target);
            }
        }

        private void Start()
        {
            character = GetComponent<IUnitController>();
            // Debug setup must run before the agent speed is read, since it sets the character
            // stats.
            if (_isDebug)
            {
                DebugInit();
            }
            agent = GetComponent<NavMeshAgent>();
            agent.speed = character.GetPersonCharacter().speed;
            if (target != null)
            {
                characterEnemy = target.gameObject.GetComponentInParent<IUnitController>();
            }
            // The agent moves the unit, but rotation is left to the character's own Move turning.
            agent.updateRotation = false;
            agent.updatePosition = true;
            stoppingDistance = agent.stoppingDistance;
            Init();
        }

        private void Update()
        {
            Strategy();
        }

        public void SetTarget(Transform target)
        {
            isAttack = false;
            this.target = target;
            // The enemy controller may sit on a parent of the target transform.
            characterEnemy = target.gameObject.GetComponentInParent<IUnitController>();
        }

        protected abstract void Init();
        protected abstract void Strategy();
        protected abstract IEnumerator Attack();
    }
}
