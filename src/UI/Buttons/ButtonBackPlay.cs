/*
 * Play button that plays the click sound and broadcasts BUTTON_CLICK_PLAY, with no argument, on
 * each click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonBackPlay : MonoBehaviour
    {
        public const string BUTTON_CLICK_PLAY = "BUTTON_CLICK_PLAY";

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClickPlay);
        }

        private void OnClickPlay()
        {
            GameSound.Instance.PlayButton();
            Messenger.Broadcast(BUTTON_CLICK_PLAY);
        }
    }
}
