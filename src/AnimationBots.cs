/*
 * Drives a scripted exchange between two AIBot fighters as a coroutine that a caller must start.
 * Each of 30 rounds starts a box attack, waits 2 seconds, starts a kick attack and waits 3 more
 * seconds. Each attack coroutine waits its own delay and then fires the opponent's reaction
 * trigger. On the last round the box bot gets Out instead of Defence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationBots : MonoBehaviour
{
    [SerializeField] private AIBot box;
    [SerializeField] private AIBot kick;

    [SerializeField] private float waitBox = 1.03f;
    [SerializeField] private float waitKickDef = 1.2f;
    [SerializeField] private float waitKickOut = 0.4f;

    public IEnumerator Run()
    {
        var countRepeat = 30;

        for (var i = 1; i <= countRepeat; i++)
        {
            StartCoroutine(AttackBox());
            yield return new WaitForSeconds(2);
            // This coroutine runs alongside the loop; with the defaults, the 1.2 s reaction lands
            // well before the next round begins 3 s later.
            StartCoroutine(AttackKick(i == countRepeat));
            yield return new WaitForSeconds(3);
        }
    }

    private IEnumerator AttackBox()
    {
        box.Attack();
        yield return new WaitForSeconds(waitBox);
        kick.Defence();
    }

    private IEnumerator AttackKick(bool isFinish)
    {
        kick.Attack();
        if (isFinish)
        {
            yield return new WaitForSeconds(waitKickOut);
            box.Out();
        }
        else
        {

            yield return new WaitForSeconds(waitKickDef);
            box.Defence();
        }
    }
}
