/*
 * Toggles shadows on the first Light found in the scene and shows an on or off icon. The choice is
 * read from PlayerPrefs in Awake and written back in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonShadow : MonoBehaviour
    {
        public const string SHADOWS = "SHADOWS";
        [SerializeField] private Sprite _spriteOn;
        [SerializeField] private Sprite _spriteOff;
        private Image _image;
        private bool _shadows;
        private Light _light;

        private void OnDestroy()
        {
            // Stored inverted: 0 means shadows on and 1 means off, so a missing key, which reads
            // as 0, turns shadows on.
            PlayerPrefs.SetInt(SHADOWS, _shadows ? 0 : 1);
        }

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
            _light = FindObjectOfType<Light>();
            // Index 1 skips the first Image found, which is this object's own Image when it has
            // one.
            _image = GetComponentsInChildren<Image>()[1];
            _shadows = PlayerPrefs.GetInt(SHADOWS) == 0;
            SetShadows();
        }

        private void OnClick()
        {
            GameSound.Instance.PlayButton();
            _shadows = !_shadows;
            SetShadows();
        }

        private void SetShadows()
        {
            if (_shadows)
            {
                if (_light != null)
                {
                    _light.shadows = LightShadows.Hard;
                }

                _image.sprite = _spriteOn;
            }
            else
            {
                if (_light != null)
                {
                    _light.shadows = LightShadows.None;
                }

                _image.sprite = _spriteOff;
            }
        }
    }
}
