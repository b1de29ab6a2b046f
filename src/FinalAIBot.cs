using UnityEngine;

/// <summary>
/// ИИ ботов финального видео
/// </summary>
[RequireComponent(typeof(Animator))]
public class FinalAIBot : AIBot
{
    /// <summary>
    /// Hides the base Final; only callers with the static type FinalAIBot reach this trigger.
    /// </summary>
    new public void Final()
    {
        animator.SetTrigger("Final");
    }
}
