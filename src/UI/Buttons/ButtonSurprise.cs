/*
 * One-time reward offer for sharing the game. While the FITST_SHARED PlayerPrefs flag is unset,
 * the button opens a modal with a share button and a title showing the bonus. Pressing the share
 * button runs the regular share, hides this offer, closes the modal and broadcasts the bonus on
 * FITST_SHARED. It then stores the flag, so the offer stays hidden afterwards.
 */
using System.Collections.Generic;
using UI.Model;
using UI.Modal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonSurprise : MonoBehaviour
    {
        public const string FITST_SHARED = "FITST_SHARED";
        [SerializeField] private GameObject _prefabBodyModal;

        private ModalDialogService _modalDialogService;
        [SerializeField] private int _bonusValue = 5000;

        public static bool IsFirstShared()
        {
            // A missing key reads as 0, so this stays true until ClickSharedButton stores 1.
            return PlayerPrefs.GetInt(FITST_SHARED, 0) == 0;
        }

        void Awake()
        {
            if (IsFirstShared())
            {
                if (_modalDialogService == null)
                {
                    _modalDialogService = FindObjectOfType<ModalDialogService>();
                }

                GetComponentInChildren<Button>().onClick.AddListener(OpenModal);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        private void OpenModal()
        {
            AppMetricaProxy.ReportEvent("SurpriceShared", null);

            DialogLabel dialogLabel = GameLabel.Instance.SurpriseDialogLabel;

            ModalController.ButtonAction sharedButton = new ModalController.ButtonAction
            {
                Sprite = Resources.Load<Sprite>("Sprites/Modal/shared"), Message = dialogLabel.buttons[0], Action = ClickSharedButton
            };

            _prefabBodyModal.GetComponent<Text>().text = dialogLabel.body;

            // The title puts the bonus before the localized text; with the default bonus it is
            // 5000 followed by the label title.
            _modalDialogService.Open(name, Resources.Load<Sprite>("Sprites/Modal/bag"), $"{_bonusValue} {dialogLabel.title}", _prefabBodyModal, true, sharedButton);
        }

        private void ClickSharedButton()
        {
            AppMetricaSend();
            FindObjectOfType<ButtonShared>().OnClick();
            gameObject.SetActive(false);
            _modalDialogService.Close();
            Messenger<int>.Broadcast(FITST_SHARED, _bonusValue);
            // Stored after ButtonShared.OnClick runs, so during that call IsFirstShared is still
            // true and the share does not also broadcast SHARED_GAME.
            PlayerPrefs.SetInt(FITST_SHARED, 1);
        }

        private void AppMetricaSend()
        {
            string name = "SurpriceShared";
            var parameters = new Dictionary<string, object>
            {
                { "Scence", SceneManager.GetActiveScene().name },
                { "Coin", Intervals.Instance.GetMoneyInterval(GameData.Instance.playerAchievement.Coin) },
                { "OpenGroupGame", GameData.Instance.playerAchievement.GetGroupLevel() },
            };

            AppMetricaProxy.ReportEvent(name, parameters);
        }
    }
}
