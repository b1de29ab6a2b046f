/*
 * Shows the tutorial dialog once, in Start, unless the TUTORIAL_BANNER flag is set or the scene
 * has no ModalDialogService. Time is frozen while the dialog is shown. Its single button restores
 * the saved time scale, stores the flag and broadcasts TUTORIAL_BANNER.
 */
using UI.Model;
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;
using static UI.Modal.ModalController;

namespace UI.Menu.Banner
{
    public class BannerTutorialController : MonoBehaviour
    {
        public const string TUTORIAL_BANNER = "TUTORIAL_BANNER";

        [SerializeField]
        private GameObject _prefabBodyTutorialBanner;
        private ModalDialogService _modalDialogService;

        private float _currentTimeScale;


        /// <summary>
        /// Public and static, so other code can check the flag without an instance. Any positive
        /// stored value hides the banner.
        /// </summary>
        public static bool IsHidingBanner()
        {
            return PlayerPrefs.GetInt(TUTORIAL_BANNER, 0) > 0;
        }

        private void Start()
        {
            if (IsHidingBanner())
            {
                return;
            }

            _modalDialogService = FindObjectOfType<ModalDialogService>();

            if (_modalDialogService == null)
            {
                return;
            }

            ShowBanner();
        }

        private void CloseBanner()
        {
            AppMetricaSendClose();
            _modalDialogService.Close();
            Time.timeScale = _currentTimeScale;
            PlayerPrefs.SetInt(TUTORIAL_BANNER, 1);
            Messenger.Broadcast(TUTORIAL_BANNER);
        }

        private void ShowBanner()
        {
            TutorialLabel tutorialLabel = GameLabel.Instance.TutorialLabel;
            SetLabel(tutorialLabel);
            // No icon is passed. The only button uses the "good" sprite and the tutorial's button
            // label.
            _modalDialogService.Open(
                name,
                null,
                tutorialLabel.title,
                _prefabBodyTutorialBanner,
                false,
                new ButtonAction[]
                {
                    new ButtonAction()
                    {
                        Sprite = Resources.Load<Sprite>("Sprites/Modal/good"),
                        Action = CloseBanner,
                        Message = tutorialLabel.button
                    }
                }
            );
            // The time scale is saved after Open and then set to 0; CloseBanner restores it.
            _currentTimeScale = Time.timeScale;
            Time.timeScale = 0;
            AppMetricaSendOpen();
        }

        private void SetLabel(TutorialLabel tutorialLabel)
        {
            // The body prefab needs at least three Text children, filled in the order they are
            // found: description, time-scale text, then ads text.
            Text[] textComponents = _prefabBodyTutorialBanner.GetComponentsInChildren<Text>();

            textComponents[0].text = tutorialLabel.description;
            textComponents[1].text = tutorialLabel.timeScale;
            textComponents[2].text = tutorialLabel.ads;
        }

        private void AppMetricaSendOpen()
        {
            AppMetricaProxy.ReportEvent("BannerTutorialOpen", null);
        }

        private void AppMetricaSendClose()
        {
            AppMetricaProxy.ReportEvent("BannerTutorialClose", null);
        }
    }
}
