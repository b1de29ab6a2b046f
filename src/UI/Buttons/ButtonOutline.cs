/*
 * Outline toggle for a button. Each click broadcasts this instance on BUTTON_OUTLINE_CLICK, and
 * listeners mark the selection with Checked or clear it with UnChecked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonOutline : MonoBehaviour
    {
        public const string BUTTON_OUTLINE_CLICK = "BUTTON_OUTLINE_CLICK";

        private Button _button;
        private Image _outlineImage;

        void Awake()
        {
            _button = GetComponent<Button>();
            _outlineImage = GetComponent<Image>();
            _button.onClick.AddListener(() => { Messenger<ButtonOutline>.Broadcast(BUTTON_OUTLINE_CLICK, this); });
        }

        /// <summary>
        /// With no argument the color is default(Color), which is all zeros, so the outline is
        /// enabled but fully transparent.
        /// </summary>
        public void Checked(Color color = default(Color))
        {
            _outlineImage.enabled = true;
            _outlineImage.color = color;
        }

        public void UnChecked()
        {
            _outlineImage.enabled = false;
        }
    }
}
