/*
 * Drives the achievement scene. On start it subscribes to messenger events for the back button and
 * for an opened achievement, and it reports a scene-open analytics event. A back click loads the
 * level-choice scene, and an opened achievement rebuilds the grid and the header count. OnDestroy
 * removes both listeners.
 */
using UI.Buttons;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AchievementController : MonoBehaviour
{
    private void Start()
    {
        Messenger<ButtonBack>.AddListener("BUTTON_BACK_CLICK", ExitScene);
        Messenger<UI.Achievement.Achievement>.AddListener("OPEN_ACHIEVEMENT", ReloadContent);
        
        AppMetricaSend();
    }

    /// <summary>
    /// Rebuilds the whole child grid and then recounts the header, so newly opened achievements
    /// show their counts.
    /// </summary>
    private void ReloadContent(UI.Achievement.Achievement obj)
    {
        GetComponentInChildren<UI.Achievement.AllAchievementController>().ReloadContent();
        GetComponentInChildren<UI.Achievement.AchievementHeader>().Show();
    }

    private void ExitScene(ButtonBack obj)
    {
        SceneManager.LoadSceneAsync("ChoiseLevel");
    }
    
    private void OnDestroy()
    {
        // These must match the listeners added in Start, or the messenger would keep calling into
        // a destroyed object.
        Messenger<ButtonBack>.RemoveListener("BUTTON_BACK_CLICK", ExitScene);
        Messenger<UI.Achievement.Achievement>.RemoveListener("OPEN_ACHIEVEMENT", ReloadContent);
    }
    
    private void AppMetricaSend()
    {
        string appMessage = "OpenSceneAtchievement";
        
        AppMetricaProxy.ReportEvent(appMessage);
    }
}
