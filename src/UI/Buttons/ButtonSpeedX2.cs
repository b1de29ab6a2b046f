/*
 * Double-speed toggle paid for from the counter playerAchievement.speed_x2. Turning it on sets the
 * time scale to 2 and spends one use, and turning it off sets the time scale back to 1. The
 * counter is shown beside the x2 label, and the button's tint and interactivity follow it on
 * Start, after each click and on SPEED_UPDATE.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonSpeedX2 : MonoBehaviour
    {

        public const string SPEED_UNINTERACTABLE = "SPEED_UNINTERACTABLE";
        [SerializeField] private Color _colorSelected = new Color(0.05f, 0.86f, 0.05f, 0.39f);
        [SerializeField] private Color _colorDefault = new Color(0.05f, 0.05f, 0.05f, 0.39f);
        [SerializeField] private Color _colorDisabled = new Color(0.05f, 0.05f, 0.05f, 0.39f);
        private const int VALUE_SPEED = 2;
        private Image[] _images;
        private Button _button;
        private Text _valueText;
        private Text _balanceText;
        private bool _isSelected;

        void Awake()
        {
            // Needs at least two Text children in hierarchy order: the first shows x2 and the
            // second shows the balance.
            Text[] texts = GetComponentsInChildren<Text>();
            _valueText = texts[0];
            _valueText.text = "x" + VALUE_SPEED;
            _balanceText = texts[1];
            _images = GetComponentsInChildren<Image>();
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClick);
            Messenger.AddListener(Market.SpeedX2Product.SPEED_UPDATE, Refresh);
        }

        void Start()
        {
            Refresh();
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener(Market.SpeedX2Product.SPEED_UPDATE, Refresh);
        }

        private void Refresh()
        {
            int balance = GameData.Instance.playerAchievement.speed_x2;
            // A negative balance means unlimited: -1 shows ∞ and stays enabled, since only exactly
            // 0 disables the button, and spending moves it further below zero.
            _balanceText.text = balance < 0 ? "∞" : balance.ToString();
            SetInteractable(balance != 0);
        }

        private void SetInteractable(bool isInteractable) {
            // When enabled and selected the images take _colorSelected, when enabled and not
            // selected _colorDefault, and when disabled _colorDisabled.
            SetColorImages(isInteractable ? _isSelected ? _colorSelected : _colorDefault : _colorDisabled);
            SetColorTexts(isInteractable ? Color.white : _colorDisabled);
            _button.interactable = isInteractable;
        }

        private void SetColorTexts(Color color) {
            _balanceText.color = color;
            _valueText.color = color;
        }

        private void SetColorImages(Color color) {
            for (int i = 0; i < _images.Length; i++) {
                _images[i].color = color;
            }
        }

        private void OnClick()
        {
            _isSelected = !_isSelected;

            if (!_isSelected) {
                Time.timeScale = 1;
            }
            else {
                Time.timeScale = VALUE_SPEED;
                GameData.Instance.playerAchievement.speed_x2--;
                // With a balance of 1, a click selects, sets the time scale to 2, drops the
                // balance to 0 and broadcasts SPEED_UNINTERACTABLE. Refresh then greys and
                // disables the button while the time scale stays at 2.
                if (GameData.Instance.playerAchievement.speed_x2 == 0) {
                    Messenger.Broadcast(SPEED_UNINTERACTABLE);
                }
            }
            
            Refresh();
            AppMetricaSend(_isSelected);
        }

        private void AppMetricaSend(bool isOn)
        {
            BattleManager battleManager = FindObjectOfType<BattleManager>();
            // The event name comes from the state and the label text, for example On_x2 or Off_x2.
            string name = (isOn ? "On" : "Off") + "_" + _valueText.text;

            AppMetricaProxy.ReportEvent(name, new Dictionary<string, object>
            {
                { "CurrentGroupGame", battleManager.InfoLevel.GetGroupLevel() }
            });
        }
    }
}
