/*
 * Shows one unit in the grid with its sprite and level, draws a colored outline when selected, and
 * turns clicks on its own outline button into a CARD_UNIT_CLICK event that carries the card
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

using UI.Buttons;

namespace AllUnit
{
    public class CardUnit : MonoBehaviour
    {
        public const string CARD_UNIT_CLICK = "CARD_UNIT_CLICK";

        public LevelUnit LevelUnit { get; private set; }

        private ButtonOutline _buttonOutline;
        private Text _labelLevel;
        private Color _color;

        private void Awake()
        {
            _buttonOutline = GetComponentInChildren<ButtonOutline>();
            _labelLevel = GetComponentInChildren<Text>();
            Messenger<ButtonOutline>.AddListener("BUTTON_OUTLINE_CLICK", OnClick);
        }
        private void OnDestroy()
        {
            Messenger<ButtonOutline>.RemoveListener("BUTTON_OUTLINE_CLICK", OnClick);
        }
        private void OnClick(ButtonOutline buttonOutline)
        {
            // Every card hears every outline click, so this reference check lets only the card
            // that owns the button re-broadcast.
            if (buttonOutline == _buttonOutline)
            {
                GameSound.Instance.PlayButton();
                Messenger<CardUnit>.Broadcast(CARD_UNIT_CLICK, this);
            }
        }

        public void Init(Sprite sprite, LevelUnit levelUnit, Color color)
        {
            LevelUnit = levelUnit;
            // Index 1 is the second Image among this object and its children.
            GetComponentsInChildren<Image>()[1].sprite = sprite;
            SetLevel(levelUnit.level);
            _color = color;
        }

        public void SetLevel(int level)
        {
            // Writes into the shared LevelUnit object, so every holder of that object sees the new
            // level. Level 0 leaves the label empty.
            LevelUnit.level = level;
            _labelLevel.text = LevelUnit.level > 0 ? level.ToString() : string.Empty;
        }

        public void Checked()
        {
            _buttonOutline.Checked(_color);
        }

        public void UnChecked()
        {
            _buttonOutline.UnChecked();
        }
    }
}
