/*
 * Back button that plays the click sound and broadcasts BUTTON_BACK_CLICK with itself. It responds
 * both to its Button and, on Android, to the Escape key, which Unity reports for the hardware back
 * key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonBack : MonoBehaviour
    {
        public const string BUTTON_BACK_CLICK = "BUTTON_BACK_CLICK";

        private Button button;

        private void Awake()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnClick);
        }

        private void Start()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                StartCoroutine(AndroidPlatformButton());
            }
        }

        public Button GetButton()
        {
            return button;
        }

        private void OnClick()
        {
            GameSound.Instance.PlayButton();
            Messenger<ButtonBack>.Broadcast(BUTTON_BACK_CLICK, this);
        }

        private System.Collections.IEnumerator AndroidPlatformButton()
        {
            // Checks once per frame for as long as the coroutine runs. Unity stops the coroutine
            // when the GameObject is deactivated or destroyed.
            while (true)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    OnClick();
                }

                yield return null;
            }
        }
    }
}
