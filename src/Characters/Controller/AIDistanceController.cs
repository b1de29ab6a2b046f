/*
 * Drives a ranged unit that throws shells at its target. Each frame Strategy recomputes the
 * ballistic solution, keeps a unit target inside a band around the attack distance and, once
 * facing it, starts the Attack coroutine; a non-unit target is simply approached. Attack spawns a
 * kinematic shell in the throwing arm on each cycle, and RunShell releases it with the last
 * computed direction and force. Init scales throw power and attack distance by the unit's height
 * scale.
 */
using System;
using System.Collections;
using Ballistics;
using Characters.CharacterPerson;
using UnityEngine;
using UnityEngine.AI;

namespace Characters.Controller
{
    public class AIDistanceController : AbstractAIController
    {
        private const float TURN_AMOUNT_MAX = 0.2f;
        [SerializeField] private GameObject _shellPrefab;
        [Header("Throw atr")]
        [SerializeField] private float _distanceAttack = 3;
        [SerializeField] private float _powerThrow = 100;
        private float _keffScale = 1;

        private IBallistics _ballisticsService = new BallisticsService();
        private Transform _throwingArm;
        private GameObject _shellRun;
        private Rigidbody _rigidbodyShell;
        private ParamsShotShell _paramShotShell;
        private int damage;
        private bool isFirstAttack;

        private float _massShell;
        protected override void Init()
        {
            _throwingArm = Array.Find(GetComponentsInChildren<Transform>(), trans => trans.tag.Equals("ThrowingArm"));
            _massShell = _shellPrefab.GetComponent<Rigidbody>().mass;
            SetKeffScaleShell(transform.localScale.y);

        }

        protected override void Strategy()
        {
            if (!character.IsLive())
            {
                agent.enabled = false;
                // A dead thrower still releases a shell it was holding.
                RunShell();
                return;
            }
            if (target == null)
                return;
            float distance = 0;
            var attackLocation = transform.position;
            // Aims from the unit's height scale above its position to the target's height scale
            // above its position.
            attackLocation.y += _keffScale;
            var locationTarget = target.position;
            locationTarget.y += target.localScale.y;
            var deltaV = locationTarget - attackLocation;
            _paramShotShell = _ballisticsService.Calculate(attackLocation, character.GetSide(), locationTarget, _massShell, _powerThrow);

            // A shot needing more than twice the throw power counts as twice the attack distance
            // away, which forces an approach; with power 100 the threshold is 200.
            if (_paramShotShell.force > _powerThrow * 2)
            {
                distance = _distanceAttack * 2;
            }
            else
            {
                distance = deltaV.magnitude;
            }
            if (distance < float.Epsilon)
                return;
            if (target.tag.GetHashCode() == UnitHelper.HASH_CODE_TAG_UNIT)
            {
                // Hysteresis with attack distance 3 and stopping distance 1: when idle the unit
                // approaches beyond 3 and backs off under 2.75, and while attacking it holds
                // anywhere from 2 to 4.
                if (distance > _distanceAttack + (isAttack ? stoppingDistance : 0))
                {// if unit - run 1 radius to attack 
                    isAttack = false;
                    agent.SetDestination(locationTarget);
                    character.Move(agent.desiredVelocity);
                }
                else if (distance < _distanceAttack - (isAttack ? stoppingDistance : stoppingDistance / 4))
                {
                    isAttack = false;
                    // The retreat point lies in the flat direction away from the enemy, far enough
                    // to end stoppingDistance past the attack distance.
                    var v = attackLocation - locationTarget;
                    v.y = 0;
                    agent.SetDestination(attackLocation + v.normalized * (_distanceAttack - distance + stoppingDistance));
                    character.Move(agent.desiredVelocity);
                }
                else
                {
                    agent.ResetPath();
                    var turn = Math.Abs(character.Move(deltaV, true));
                    // Move returns the remaining turn in radians; the attack starts only within
                    // 0.2 of facing the target.
                    if (!isAttack && turn < TURN_AMOUNT_MAX)
                    {
                        StartCoroutine(Attack());
                    }
                }
            }
            else
            {
                if (distance > stoppingDistance)
                {
                    isAttack = false;
                    agent.SetDestination(locationTarget);
                    character.Move(agent.desiredVelocity);
                }
            }
        }


        protected override IEnumerator Attack()
        {
            if (isAttack)
                yield break;
            character.SetCombat(true);
            isAttack = true;
            isFirstAttack = true;
            while (isAttack)
            {
                // Backdating the start by wait/1.5 makes the first throw come after a third of the
                // wait: with a 3 s wait, after 1 s.
                var time = Time.time - (isFirstAttack ? character.GetPersonCharacter().waitSecondAttack / 1.5f : 0);

                yield return new WaitUntil(() => !isAttack ||
                        Time.time - time > character.GetPersonCharacter().waitSecondAttack);
                isFirstAttack = false;
                // SetTarget clearing isAttack, death on either side or a missing enemy ends the
                // loop.
                if (!isAttack || !character.IsLive() || characterEnemy == null || !characterEnemy.IsLive())
                    break;

                InsertShell();
                damage = character.Attack();
            }
            character.SetCombat(false);
            isAttack = false;
        }

        protected void InsertShell()
        {
            if (_shellRun != null)
                return;
            // One shell is held at a time; it follows the arm as a kinematic child until RunShell
            // detaches it.
            _shellRun = Instantiate(_shellPrefab, _throwingArm, true);
            _shellRun.transform.localScale *= _keffScale;
            _shellRun.transform.localPosition = Vector3.zero;
            _rigidbodyShell = _shellRun.GetComponent<Rigidbody>();
            _rigidbodyShell.isKinematic = true;
        }


        protected void RunShell()
        {
            if (_shellRun == null || _paramShotShell == null)
                return;
            _shellRun.transform.parent = null;
            _rigidbodyShell.isKinematic = false;
            // The impulse is the computed force divided by 11, along the unit launch direction.
            _rigidbodyShell.AddForce(_paramShotShell.normaleForce * _paramShotShell.force / 11f, ForceMode.Impulse);
            _shellRun.GetComponent<Shell>().Run(damage, character.GetSide(), character.GetPersonCharacter().id);
            // Clearing the reference lets InsertShell spawn the next shell.
            _shellRun = null;
        }

        /// <summary>
        /// Scaling multiplies, so each call compounds: scale 2 turns power 100 and distance 3 into
        /// 200 and 6.
        /// </summary>
        public void SetKeffScaleShell(float keffScale)
        {
            _keffScale = keffScale;
            _powerThrow *= keffScale;
            _distanceAttack *= keffScale;
        }

    }
}
