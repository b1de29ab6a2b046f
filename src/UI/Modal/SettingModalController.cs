/*
 * Settings panel that wires its first Button to close, sets its title from the localized labels in
 * Start and then hides itself, so it is initialized only if it is active when the scene starts.
 */
namespace UI.Modal {
    using UnityEngine;
    using UnityEngine.UI;

    public class SettingModalController : MonoBehaviour
    {
        private void Awake() {
            GetComponentInChildren<Button>().onClick.AddListener(OnClickClose);
        }

        private void Start() {
            InitLabel();
            Close();
        }

        private void InitLabel() {
            GetComponentInChildren<Text>().text = GameLabel.Instance.ModalPanelsLabel.titleSetting;
        }

        public void Open() {
            gameObject.SetActive(true);
        }

        private void OnClickClose() {
            GameSound.Instance.PlayButton();
            Close();
        }

        public void Close() {
            gameObject.SetActive(false);
        }
    }
}
