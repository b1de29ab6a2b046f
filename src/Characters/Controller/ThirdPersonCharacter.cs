/*
 * Unit body that holds the character stats and side, turns movement requests into animator
 * parameters and rotation, and applies incoming damage. Damage is reduced by a defence entry
 * matching the attacker's id. When health drops to zero or below, the animator and collider are
 * turned off and every rigidbody in the hierarchy becomes a ragdoll pushed by an explosion at the
 * spine. Awake makes those rigidbodies kinematic so the animation drives them until death.
 */
using System;
using UnityEngine;


namespace Characters.Controller
{
    [RequireComponent(typeof(Animator))]
    public class ThirdPersonCharacter : MonoBehaviour, IUnitController
    {
        /// <summary>
        /// Upper bound on the explosion force applied at death.
        /// </summary>
        public const int MAX_POWER_DEATH = 19000;
        [SerializeField] private bool _side;
        [SerializeField] private Rigidbody _middleSpine;
        [SerializeField] private readonly float _movingTurnSpeed = 360;
        [SerializeField] private readonly float _stationaryTurnSpeed = 180;
        [SerializeField] private float _animSpeedMultiplier = 1;
        [SerializeField] private PersonCharacter _personCharacter = new PersonCharacter();

        private Animator _animator;
        private Rigidbody[] _bodies;
        private float _turnAmount;
        private float _forwardAmount;
        private bool isCombat;
        private readonly Vector3 _vectorUp = Vector3.up;

        public ThirdPersonCharacter(Rigidbody middleSpine)
        {
            _middleSpine = middleSpine;
        }

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _bodies = GetComponentsInChildren<Rigidbody>();
            SetKinematic(true);
        }

        public void SetPersonCharacter(PersonCharacter personCharacter)
        {
            _personCharacter = personCharacter;
        }

        public void SetSide(bool side)
        {
            _side = side;
            var smr = GetComponentInChildren<SkinnedMeshRenderer>();
            // Only side false with a skinned mesh changes the look, on the renderer's material
            // instance.
            if (side || smr == null)
                return;
            smr.material.mainTextureScale = new Vector2(1, 3);
            smr.material.mainTextureOffset = new Vector2(0, 20);
        }

        public bool GetSide()
        {
            return _side;
        }
        public PersonCharacter GetPersonCharacter()
        {
            return _personCharacter;
        }

        public void SetCombat(bool combat)
        {
            isCombat = combat;
            _animator.SetBool("Combat", combat);
        }

        public bool IsLive()
        {
            return _personCharacter.health > 0;
        }
        public int Attack()
        {
            // Combat is forced on just for the trigger, then restored to its prior value, and the
            // stat damage is returned.
            var priorCombat = isCombat;
            if (!priorCombat)
                SetCombat(true);
            _animator.SetTrigger("Attack");
            SetCombat(priorCombat);
            return _personCharacter.damage;
        }

        public int Defence(int damage, Vector3 explosionPos, int idunitAttack, float radius = 2f)
        {
            // Without a matching defence the full damage applies, with no minimum.
            int iDefence = -1;
            if (_personCharacter.defences != null)
                iDefence = Array.FindIndex(_personCharacter.defences, delegate(Defence defence)
            {
                return defence.id == idunitAttack;
            });
            if (iDefence >= 0)
            {
                // Math.Round rounds halves to even: damage 10 with defence 0.75 gives 2, and
                // defence 0.95 gives 0, raised to 1.
                damage = (int)Math.Round(damage - damage * _personCharacter.defences[iDefence].defence);
                if (damage < 1)
                {
                    damage = 1;
                }
            }
            _personCharacter.health -= damage;
            if (!IsLive())
            {
                // The death push is damage times log base 1.03 of damage: damage 10 gives about 10
                // * 77.9 = 779, and damage 1 gives no push.
                var power = (float)Math.Log(damage, 1.03);
                Died(damage * power, explosionPos, radius);
            }
            return damage;
        }

        private void SetKinematic(bool newValue)
        {
            for (int i = 0; i < _bodies.Length; i++)
            {
                _bodies[i].isKinematic = newValue;
            }
        }

        private void Died(float power, Vector3 explosionPos, float radius)
        {
            _animator.enabled = false;
            GetComponent<Collider>().enabled = false;
            SetKinematic(false);
            _middleSpine.AddExplosionForce(power < MAX_POWER_DEATH ? power : MAX_POWER_DEATH, explosionPos, radius);
        }

        public void Stop()
        {
            _forwardAmount = 0;
            _turnAmount = 0;
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }
        private static readonly int attackState = Animator.StringToHash("Attack");

        public float Move(Vector3 move, bool isOnlyRotation = false)
        {
            // While layer 0 plays the Attack state, movement is frozen and 0 is returned, so
            // callers see a turn of 0.
            if (_animator.GetCurrentAnimatorStateInfo(0).shortNameHash == attackState)
            {
                _animator.speed = _animSpeedMultiplier;
                Stop();
                return 0;
            }

            if (move.magnitude > 1f) move.Normalize();
            move = transform.InverseTransformDirection(move);
            move = Vector3.ProjectOnPlane(move, _vectorUp);
            // Turn is in radians from local forward: straight ahead is 0, directly right is about
            // 1.57. With isOnlyRotation, _forwardAmount keeps its previous value.
            _turnAmount = Mathf.Atan2(move.x, move.z);
            if (!isOnlyRotation)
            {
                _forwardAmount = move.z;
            }
            ApplyExtraTurnRotation();
            UpdateAnimator(move);
            return _turnAmount;
        }

        void UpdateAnimator(Vector3 move)
        {
            _animator.SetFloat("Forward", _forwardAmount, 0.1f, Time.deltaTime);
            _animator.SetFloat("Turn", _turnAmount, 0.1f, Time.deltaTime);
            // Resets the speed changed during the attack state.
            _animator.speed = 1;
        }

        void ApplyExtraTurnRotation()
        {
            // Lerp clamps forward to 0..1: forward 0.5 gives 270 with the defaults of 180 and 360.
            var turnSpeed = Mathf.Lerp(_stationaryTurnSpeed, _movingTurnSpeed, _forwardAmount);
            transform.Rotate(0, _turnAmount * turnSpeed * Time.deltaTime, 0);
        }
    }
}
