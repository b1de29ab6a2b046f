/*
 * One achievement tile. Init loads its icon by the achievement's icon name, shows the open count
 * or grays the tile out, and wires a click that opens a detail modal. The modal body is a shared
 * prefab whose BodyAchievement is filled with this achievement's title, description and sprite
 * just before opening.
 */
using UI.Model;
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Achievement
{
    public class AchievementItem : MonoBehaviour
    {
        [SerializeField] private GameObject _bodyAchievementPrefab;
        
        private Image _image;
        private Text _textCount;

        private int _achievementId;
        private ModalDialogService _modalDialogService;

        private void Awake()
        {
            _modalDialogService = FindObjectOfType<ModalDialogService>();
            
            // Index 1 skips the first Image, which is the tile's own Image when it has one, so the
            // icon is a child image.
            _image = GetComponentsInChildren<Image>()[1];
            _textCount = GetComponentInChildren<Text>();
        }

        public void Init(int achievementId, int countOpen)
        {
            _achievementId = achievementId;
            _image.sprite = Resources.Load<Sprite>($"Sprites/Achievement/{GameAchievement.Instance.GetAchievementById(achievementId).icon}");
            // The click listener is attached in Init rather than Awake, so ShowDetails can only
            // fire once an id has been set.
            GetComponent<Button>().onClick.AddListener(ShowDetails);

            if (countOpen > 0)
            {
                _textCount.text = countOpen.ToString();
            }
            else
            {
                _image.color = Color.gray;
                // A locked achievement hides the whole count badge, which is the text's parent
                // object.
                _textCount.transform.parent.gameObject.SetActive(false);
            }
            
        }

        private void ShowDetails()
        {
            // Without a ModalDialogService in the scene, clicks do nothing, not even the button
            // sound.
            if (_modalDialogService == null) return;
            
            GameSound.Instance.PlayButton();
            
            Achievement achievement =
                GameAchievement.Instance.GetAchievementById(_achievementId);
            
            _bodyAchievementPrefab.GetComponent<BodyAchievement>().SetProperty(achievement.title, achievement.description, _image.sprite);

            // The id string is passed as the modal's key.
            _modalDialogService.Open(_achievementId.ToString(),
                GameLabel.Instance.ModalPanelsLabel.titleAchievement, _bodyAchievementPrefab, true);
        }

        public int GetAchievementId()
        {
            return _achievementId;
        }
    }
}
