using UnityEngine;

/// <summary>
/// ИИ ботов финального видео
/// </summary>
[RequireComponent(typeof(Animator))]
public class FinalAIBot : AIBot
{
    public void Final()
    {
        animator.SetTrigger("Final");
    }
}
