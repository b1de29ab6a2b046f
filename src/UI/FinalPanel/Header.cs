/*
 * Final-panel header. Awake sets the fixed total caption in the second Text, and SetWin or SetLose
 * writes the outcome title and color into the first.
 */
using UI.Model;
using UnityEngine;
using UnityEngine.UI;

namespace UI.FinalPanel
{
    public class Header : MonoBehaviour
    {
        private Text _titleLabel;

        private void Awake()
        {
            var texts = GetComponentsInChildren<Text>();
            _titleLabel = texts[0];
            texts[1].text = GameLabel.Instance.ModalPanelsLabel.titleTotal;
        }

        public void SetWin()
        {
            // The win color is green from RGB 0.05, 0.83, 0.41; a loss uses plain red.
            SetState(GameLabel.Instance.ModalPanelsLabel.titleBattleWin, new Color(0.05f, 0.83f, 0.41f));
        }
    
        public void SetLose()
        {
            SetState(GameLabel.Instance.ModalPanelsLabel.titleBattleLose, Color.red);
        }

        private void SetState(string text, Color color)
        {
            _titleLabel.text = text;
            _titleLabel.color = color;
        }
    }
}
