/*
 * Toggle for damage numbers. Each click flips the flag, reports it, swaps the icon sprite and
 * enables or disables the scene's HashScoreText.
 */
using Battle;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonDamage : MonoBehaviour
    {
        public const string DAMAGE_SHOW = "DAMAGE_SHOW";

        [SerializeField]
        private Sprite _spriteOn;
        [SerializeField]
        private Sprite _spriteOff;

        private HashScoreText _hashScoreText;
        private Image _image;
        private bool _damageShow;

        private void OnDestroy()
        {
            // Stored inverted, with 0 meaning shown, so a missing key (read as 0) shows damage by
            // default. The value is written only when this object is destroyed.
            PlayerPrefs.SetInt(DAMAGE_SHOW, _damageShow ? 0 : 1);
        }

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
            _hashScoreText = FindObjectOfType<HashScoreText>();
            // Takes the second Image found. The first one is on this object itself if it has an
            // Image, so the icon must be a child, and at least two Images are needed.
            _image = GetComponentsInChildren<Image>()[1];
            _damageShow = PlayerPrefs.GetInt(DAMAGE_SHOW) == 0;
            SetDamageShow();
        }

        private void OnClick()
        {
            GameSound.Instance.PlayButton();
            _damageShow = !_damageShow;
            SendAppMetrica();
            SetDamageShow();
        }

        private void SendAppMetrica()
        {
            string eventName = "DamageShow";

            System.Collections.Generic.Dictionary<string, object> appMetricaParam = new System.Collections.Generic.Dictionary<string, object>()
            {
                {"On/Off", _damageShow}
            };

            AppMetricaProxy.ReportEvent(eventName, appMetricaParam);
        }

        private void SetDamageShow()
        {
            _image.sprite = _damageShow ? _spriteOn : _spriteOff;
            _hashScoreText.enabled = _damageShow;
        }
    }
}
