/*
 * Serializable label strings for the modal panels: the settings title read by
 * SettingModalController, battle win and lose titles with their stat captions, market and banner
 * titles, new unit, total and achievement headings, and button captions.
 */
namespace UI.Model {
    using System;

    [Serializable]
    public class ModalPanelsLabel
    {
        public string titleSetting;
        public string titleBattleWin;
        public string titleBattleLose;
        public string labelDeadEnemy;
        public string labelDeadPlayer;
        public string labelTimeBattle;
        public string buttonTake;
        public string titleTotal;
        public string titleNewUnit;
        public string titleMarket;
        public string titleBuyCompleted;
        public string buttonOk;
        public string titleSpeedBannerMarket;
        public string titleMoneyBannerMarket;
        public string titlePremiumBannerMarket;
        public string bodyPremiumBannerMarket;
        public string titleAchievement;
        public string headerAchievements;
    }
}
