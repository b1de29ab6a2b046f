/*
 * Fires Animator triggers for a scripted fighter: Attack picks the Box or Kick trigger from the
 * serialized flag, while Defence and Out fire fixed triggers.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class AIBot : MonoBehaviour
{
    protected Animator animator;

    [SerializeField] protected bool isTypeBoxing;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Attack()
    {
        animator.SetTrigger(isTypeBoxing ? "Box" : "Kick");
    }

    public void Defence()
    {
        animator.SetTrigger("Face");
    }

    public void Out()
    {
        animator.SetTrigger("Out");
    }
}
