/*
 * Drives a melee unit: each frame it paths toward the target, and when close with the enemy alive
 * it stops, turns to face it and runs the Attack coroutine. Attack triggers the attack animation
 * on a timer and stores the damage; RunPunch then applies that stored damage through the enemy's
 * Defence and shows the result as floating text.
 */
using System.Collections;
using Characters.CharacterPerson;
using UnityEngine;

namespace Characters.Controller
{
    public class AIMeleeController : AbstractAIController
    {
        int _damage;
        bool _isFirstAttack;

        protected override void Init()
        {
        }

        protected override void Strategy()
        {
            if (!character.IsLive())
            {
                agent.enabled = false;
                return;
            }
            Vector3 locationEnemy;
            if (target != null)
            {
                locationEnemy = target.position;
                agent.SetDestination(locationEnemy);
            }
            else
                return;
            float remainingDistance = agent.remainingDistance;
            // Path distance beyond stopping distance, or beyond it plus 0.5 while attacking, keeps
            // the unit walking; the extra margin keeps a fight from breaking off on small shifts.
            if (remainingDistance > stoppingDistance + (isAttack ? .5f : 0))
            {
                isAttack = false;
                character.Move(agent.desiredVelocity);
            }
            else
            {
                var d = locationEnemy - transform.position;
                // An attack needs the straight-line gap within stopping distance plus 0.5 and a
                // live enemy; otherwise the unit keeps following the path.
                if (remainingDistance >= 0 && d.magnitude < stoppingDistance + .5f && characterEnemy != null &&
                    characterEnemy.IsLive())
                {
                    agent.ResetPath();
                    character.Move(d, true);
                    if (!isAttack)
                    {
                        StartCoroutine(Attack());
                    }
                }
                else
                {
                    isAttack = false;
                    character.Move(agent.desiredVelocity);
                }
            }
        }


        protected override IEnumerator Attack()
        {
            if (!isAttack)
            {

                character.SetCombat(true);
                isAttack = true;
                _isFirstAttack = true;
                while (isAttack)
                {
                    // Backdating by wait/1.4 makes the first blow come after about 0.29 of the
                    // wait: with a 1.4 s wait, after 0.4 s.
                    var time = Time.time - (_isFirstAttack ? character.GetPersonCharacter().waitSecondAttack / 1.4f : 0);
                    yield return new WaitUntil(() => !isAttack ||
                        Time.time - time > character.GetPersonCharacter().waitSecondAttack);
                    _isFirstAttack = false;
                    if (!isAttack || !character.IsLive() || characterEnemy == null || !characterEnemy.IsLive())
                        break;
                    _damage = character.Attack();
                    yield return null;
                }
                character.SetCombat(false);
                isAttack = false;
            }
        }

        protected void RunPunch()
        {
            // Uses the same guards as the attack loop, so a punch after the fight ends or the
            // enemy dies does nothing.
            if (!isAttack || !character.IsLive() || characterEnemy == null || !characterEnemy.IsLive())
                return;
            var realDamage = characterEnemy.Defence(_damage, transform.position, character.GetPersonCharacter().id);
            GameSound.Instance.PlayAttack();
            // The enemy's side chooses the text colour flag.
            CreateText(realDamage, characterEnemy.GetPosition(), characterEnemy.GetSide());
        }
        protected void CreateText(int damage, Vector3 position, bool defaultColor = true)
        {
            Battle.HashScoreText.Instance.ShowScoreText(damage, position, defaultColor);
        }
    }


}
