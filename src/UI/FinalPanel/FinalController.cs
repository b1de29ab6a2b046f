/*
 * End-of-battle panel. OpenPanel shows the coin result, reads the battle statistics and fills the
 * statistics panel. It then asks GameAchievement which achievements the battle opened and shows
 * them, stops music, and sets the win or lose header and sound. Upgrade and exit clicks are
 * broadcast on the messenger. Exit first hands the achievements found in OpenPanel to
 * GameAchievement, so OpenPanel must run before exit is pressed.
 */
using UI.Model;
using UnityEngine;
using UnityEngine.UI;

namespace UI.FinalPanel
{
    public class FinalController: MonoBehaviour
    {
        public const string FINAL_PANEL_CLICK_EXIT = "FINAL_PANEL_CLICK_EXIT";
        public const string FINAL_PANEL_CLICK_UPGRADE = "FINAL_PANEL_CLICK_UPGRADE";
    
        private Text _textResultCoin;
        private Button _upGainButton;
        private Button _exitButton;
        private StatisticPanel _statisticPanel;
        private UI.Achievement.OpenAchievementController _openAchievementController;
        private UI.Achievement.AchievementToCount[] _openAchievements;
    
        private void Awake()
        {
            _textResultCoin = GetComponentInChildren<Text>();
            _openAchievementController = GetComponentInChildren<UI.Achievement.OpenAchievementController>();
            
            var buttons = GetComponentsInChildren<Button>();
            // Buttons are taken in hierarchy order: the first found is upgrade and the second is
            // exit.
            _upGainButton = buttons[0];
            _upGainButton.onClick.AddListener(OnclickUpgrade);
        
            _exitButton = buttons[1];
            _exitButton.onClick.AddListener(OnClickExit);

            _statisticPanel = GetComponentInChildren<StatisticPanel>();
        }

        private void OnclickUpgrade()
        {
            Messenger.Broadcast(FINAL_PANEL_CLICK_UPGRADE);
        }
    
        private void OnClickExit()
        {
            GameAchievement.Instance.OpenedAchievements(_openAchievements);
            Messenger.Broadcast(FINAL_PANEL_CLICK_EXIT);
        }

        public void ShowCoinResult(int coin)
        {
            // "C0" is the currency format with no decimals in the current culture, so 1500 gives
            // "$1,500" under en-US.
            _textResultCoin.text = coin.ToString("C0");
        }

        public void ClosePanel()
        {
            gameObject.SetActive(false);
        }

        public void OpenPanel(bool isWin, int coin)
        {
            gameObject.SetActive(true);
            
            ShowCoinResult(coin);
            
            // This runs before the header update. It sets IsWin on the statistics so the
            // achievement checks see the outcome.
            ShowAchievements(isWin);
            
            Header header = GetComponentInChildren<Header>();
            GameMusic.Instance.Stop();
            if (isWin)
            {
                GameSound.Instance.PlayWin();
                header.SetWin();
            }
            else
            {
                GameSound.Instance.PlayLoser();
                header.SetLose();
                // On a loss the upgrade button is hidden and exit is centered. A win leaves the
                // button layout as it was.
                ShowButtonUpgradeGain(false);
            }
        }

        private void ShowAchievements(bool isWin)
        {
            // The statistics come from the first BattleManager found in the scene.
            Battle.StatisticBattle statisticBattle = FindObjectOfType<BattleManager>().GetStatisticBattle();
            statisticBattle.IsWin = isWin;
            
            _statisticPanel.ShowStatistic(statisticBattle);
            
            _openAchievements = GameAchievement.Instance.CheckOpenCondition(statisticBattle);
            
            _openAchievementController.ShowAchievements(_openAchievements);
        }

        public void ShowButtonUpgradeGain(bool show)
        {
            _upGainButton.gameObject.SetActive(show);
            // With the upgrade button visible, exit moves left to x -150 to share the row.
            // Otherwise it sits at x 0. Both positions use y -200.
            _exitButton.transform.localPosition = show ? new Vector3(-150, -200) : new Vector3(0, -200);
        }
    }
}
