/*
 * Battle menu that reacts to pause changes. Pausing hides the feature controller, the speed button
 * and the pause button, and shows the settings modal without a close button; resuming shows the
 * controls again. Resume arrives as BUTTON_CLICK_PLAY, which calls ButtonPause.Play, and
 * BUTTON_CLICK_EXIT_TO_LEVEL is passed on as BACK_FROM_BATTLE. References are looked up once in
 * Awake, and listeners are removed in OnDestroy.
 */
using System;
using UI.Buttons;
using UI.Menu.Banner;
using UI.Menu.Controller;
using UI.Model;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.Menu
{
    public class MenuBattle : MonoBehaviour

    {
        public const string BACK_FROM_BATTLE = "BACK_FROM_BATTLE";

        private ButtonPause _buttonPause;
        private GameObject _featureController;
        private ButtonSpeedX2 _buttonSpeedX2;
        private ModalDialogService _modalDialogService;
        [SerializeField] private GameObject _prefabModalSettingBody;

        void Awake()
        {
            // A FeatureController must exist in the scene; otherwise reading gameObject throws
            // here.
            _featureController = FindObjectOfType<FeatureController>().gameObject;
            _buttonSpeedX2 = FindObjectOfType<ButtonSpeedX2>();
            _buttonPause = FindObjectOfType<ButtonPause>();
            _modalDialogService = FindObjectOfType<ModalDialogService>();

            Messenger.AddListener("BUTTON_CLICK_EXIT_TO_LEVEL", ExitToLevel);
            Messenger.AddListener("BUTTON_CLICK_PLAY", Play);
            Messenger<bool>.AddListener(ButtonPause.BUTTON_PAUSE_CHANGE_STATUS,
                ChangePauseStatus);
        }

        void Start()
        {
            // Start shows the controls, which also runs the resume branch and may close the
            // dialog.
            SetActiveController(true);
        }

        private void ChangePauseStatus(bool isPause)
        {
            SetActiveController(!isPause);
        }

        private void SetActiveController(bool isActive)
        {
            try
            {
                _featureController.SetActive(isActive);
                _buttonSpeedX2.gameObject.SetActive(isActive);
                _buttonPause.gameObject.SetActive(isActive);

                if (isActive)
                {
                    // On resume the dialog is closed only when
                    // BannerTutorialController.IsHidingBanner returns true; otherwise it stays
                    // open.
                    if (BannerTutorialController.IsHidingBanner())
                    {
                        _modalDialogService.Close();
                    }
                }
                else
                {
                    ShowModalSetting();
                }
            }
            catch (NullReferenceException e)
            {
                AppMetricaProxy.ReportError(
                    $"MenuBattle.SetActiveController({isActive}) {SceneManager.GetActiveScene().name}",
                    e.StackTrace);
            }
        }

        private void ShowModalSetting()
        {
            Sprite iconSetting = Resources.Load<Sprite>("Sprites/Menu/settings");

            _modalDialogService.Open(name, iconSetting, GameLabel.Instance.ModalPanelsLabel.titleSetting,
                _prefabModalSettingBody, false);
        }

        private void Play()
        {
            _buttonPause.Play();
        }

        private void ExitToLevel()
        {
            Messenger.Broadcast(BACK_FROM_BATTLE);
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("BUTTON_CLICK_EXIT_TO_LEVEL", ExitToLevel);
            Messenger.RemoveListener("BUTTON_CLICK_PLAY", Play);
            Messenger<bool>.RemoveListener(ButtonPause.BUTTON_PAUSE_CHANGE_STATUS,
                ChangePauseStatus);
        }
    }
}
