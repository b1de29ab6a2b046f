/*
 * Serializable label strings for the unit info scene: thirteen captions, nine for unit stats and
 * description, and four for the upgrade, info, back and select buttons.
 */
namespace UI.Model {
    using System;

    [Serializable]
    public class InfoUnitSceneLabel
    {
        public string levelLabel;
        public string characteristicsLabel;
        public string attackLabel;
        public string healthkLabel;
        public string timeSpankLabel;
        public string waitLabel;
        public string typeAttackLabel;
        public string dominationkLabel;
        public string descriptionLabel;
        public string buttonUpgrade;
        public string buttonInfo;
        public string buttonBack;
        public string buttonSelect;
    }
}
