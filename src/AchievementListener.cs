/*
 * Shows a modal dialog for each achievement sent on the "OPEN_ACHIEVEMENT" message. It plays the
 * win sound, loads the icon and fills the shared body prefab's BodyAchievement with the
 * achievement's title, description and icon. It then opens the prefab through the scene's
 * ModalDialogService, keyed by the achievement id. The listener is added in Start and removed in
 * OnDestroy.
 */
using UI.Modal;
using UnityEngine;

public class AchievementListener : MonoBehaviour
{
    [SerializeField]
    private GameObject _bodyAchievementPrefab;
    private ModalDialogService _modalDialogService;

    private void Start()
    {
        _modalDialogService = FindObjectOfType<ModalDialogService>();
        Messenger<UI.Achievement.Achievement>.AddListener("OPEN_ACHIEVEMENT", ShowAchievement);
    }

    private void ShowAchievement(UI.Achievement.Achievement achievement)
    {
        GameSound.Instance.PlayWin();
        Sprite sprite = Resources.Load<Sprite>("Sprites/Achievement/" + achievement.icon);
        _bodyAchievementPrefab.GetComponent<BodyAchievement>().SetProperty(achievement.title, achievement.description, sprite);
        _modalDialogService.Open(
            achievement.id.ToString(),
            GameLabel.Instance.ModalPanelsLabel.titleAchievement,
            _bodyAchievementPrefab, 
            true,
            new ModalController.ButtonAction[] { }
            );
    }

    private void OnDestroy()
    {
        Messenger<UI.Achievement.Achievement>.RemoveListener("OPEN_ACHIEVEMENT", ShowAchievement);
    }
}
