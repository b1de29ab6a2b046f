/*
 * Plays a fixed bot fight once at start: box attacks and kick defends waitBox seconds later. Two
 * seconds after start, kick attacks and box goes out waitKickOut seconds later. Three seconds
 * after that, kick plays its Final animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Скрипт анимации боев ботов финального ролика
/// </summary>
public class FinalAnimationBots : MonoBehaviour
{
    [SerializeField] private FinalAIBot box, kick;  // Боты
    [SerializeField] private float waitBox = 1.03f, waitKickDef = 1.2f, waitKickOut = 0.4f;  // Временные интервалы выполнения сценария анимации

    void Start()
    {
        StartCoroutine(Run()); // Запуск сценария анимации
    }

    public IEnumerator Run()
    {
        StartCoroutine(AttackBox());
        // AttackBox runs on its own, so this wait is measured from the start and not from the end
        // of that attack.
        yield return new WaitForSeconds(2f);
        StartCoroutine(AttackKick());
        yield return new WaitForSeconds(3f);
        kick.Final();
    }

    IEnumerator AttackBox()
    {
        box.Attack();
        yield return new WaitForSeconds(waitBox);
        kick.Defence();
    }

    IEnumerator AttackKick()
    {
        kick.Attack();
        yield return new WaitForSeconds(waitKickOut);
        box.Out();
    }
}
