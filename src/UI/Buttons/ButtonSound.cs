/*
 * Mute toggle for either sound effects or music, chosen by _isMusic. Start reads the current mute
 * state from GameSound or GameMusic and sets the icon. Each click plays the button sound, flips
 * the state, applies it to the same source and swaps the icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonSound : MonoBehaviour
    {
        [SerializeField] private bool _isMusic;
        [SerializeField] private Sprite _spriteOn;
        [SerializeField] private Sprite _spriteOff;
        private Image _image;
        private bool _mute;

        public bool IsMusic {
            get { return _isMusic; }
        }

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
            // Index 1 skips the first Image found, which includes this object's own Image if it
            // has one.
            _image = GetComponentsInChildren<Image>()[1];

            if (!_isMusic) {
                _mute = GameSound.Instance.GetMute();
            }
            else {
                _mute = GameMusic.Instance.GetMute();
            }

            SetIcon();
        }

        private void OnClick()
        {
            GameSound.Instance.PlayButton();
            _mute = !_mute;

            if (!_isMusic) {
                GameSound.Instance.SetMute(_mute);
            }
            else {
                GameMusic.Instance.SetMute(_mute);
            }

            SetIcon();
        }

        private void SetIcon()
        {
            _image.sprite = _mute ? _spriteOff : _spriteOn;
        }
    }
}
