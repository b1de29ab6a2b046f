/*
 * On click, plays the button sound and then opens the settings panel in the shared modal dialog.
 * The dialog gets the settings icon, the localized title, the assigned body and a close button.
 */
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UI.Buttons
{
    public class ButtonSetting : MonoBehaviour
    {
        private ModalDialogService _modalDialogService;
        [SerializeField] private GameObject _bodySetting;

        void Awake()
        {
            if (_modalDialogService == null)
            {
                _modalDialogService = Object.FindObjectOfType<ModalDialogService>();
            }

            GetComponent<Button>().onClick.AddListener(OpenSettingPanel);
        }

        private void OpenSettingPanel()
        {
            GameSound.Instance.PlayButton();

            // The icon is loaded from Resources on every click rather than cached.
            Sprite iconSetting = Resources.Load<Sprite>("Sprites/Menu/settings");

            _modalDialogService.Open(name, iconSetting,
                GameLabel.Instance.ModalPanelsLabel.titleSetting, _bodySetting, true);
        }
    }
}
