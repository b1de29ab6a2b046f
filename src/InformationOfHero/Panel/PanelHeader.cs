/*
 * Shows a unit's name, level line and icon, and keeps the last Information for GetInformation.
 * Awake takes the first two Text children, in hierarchy order, as name and level. Init builds the
 * level line from the localized label and the number, so label L with level 3 gives "L 3".
 */
using UnityEngine;
using UnityEngine.UI;

namespace InformationOfHero.Panel
{
    public class PanelHeader : MonoBehaviour
    {
        private Text _name;

        private Text _level;

        private Image _icon;

        private Information _information;

        void Awake()
        {
            var texts = GetComponentsInChildren<Text>();

            _name = texts[0];

            _level = texts[1];

            _icon = GetComponentInChildren<Image>();
        }

        public void Init(Information information, string name)
        {
            _information = information;

            _name.text = name;

            _level.text = string.Format("{0} {1}", GameLabel.Instance.InfoUnitSceneLabel.levelLabel, information.LevelUnit.level.ToString());

            _icon.sprite = information.Icon;
        }

        /// <summary>
        /// The information given to the last Init.
        /// </summary>
        public Information GetInformation() 
        {
            return _information;
        }
    }
}
