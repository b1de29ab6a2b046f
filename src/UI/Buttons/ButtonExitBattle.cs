/*
 * Battle exit button. Each click plays the button sound and broadcasts BUTTON_CLICK_EXIT_TO_LEVEL
 * with no argument.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonExitBattle : MonoBehaviour
    {
        public const string BUTTON_CLICK_EXIT_TO_LEVEL = "BUTTON_CLICK_EXIT_TO_LEVEL";

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClickExit);
        }

        private void OnClickExit()
        {
            GameSound.Instance.PlayButton();
            Messenger.Broadcast(BUTTON_CLICK_EXIT_TO_LEVEL);
        }
    }
}
