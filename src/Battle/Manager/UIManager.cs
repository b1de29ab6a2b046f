/*
 * Coordinates the battle UI. Awake finds the coin, progress-bar, final-panel, settings and menu
 * objects and subscribes to the ad and upgrade messages that OnDestroy removes. Init then sets up
 * the bars and closes the final panel. UnitDeath turns deaths into coins or bar counts. At the
 * end, OpenFinalPanel shows the reward, and a finished full video doubles it through
 * _keffFullVideo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle.Manager;
using UI.FinalPanel;
using UI.Menu;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Battle.Manager
{
    public class PrefabInfo
    {
        public Transform prefab;
        public PersonCharacter character;
    }

    public class UIManager : MonoBehaviour
    {
        private FinalController _finalController;
        private ModalDialogService _settingPanelController;
        private CoinController _coinController;
        private MenuBattle _menuBattle;
        private ProgressBarController _progressBarController;

        /// <summary>
        /// Reward multiplier: 1 doubles the coins and 0 leaves them unchanged. It starts at 1 when
        /// ads are disabled.
        /// </summary>
        private float _keffFullVideo;
        /// <summary>
        /// 1 after a win and 0 after a loss, so a loss pays nothing.
        /// </summary>
        private float _keffWin;
        /// <summary>
        /// Nothing in this class changes it, so IsFullVideo returns true.
        /// </summary>
        private bool _isFullVideo = true;

        private void Awake()
        {
            _coinController = (CoinController)FindObjectOfType(typeof(CoinController));
            _progressBarController = (ProgressBarController)FindObjectOfType(typeof(ProgressBarController));
            _finalController = (FinalController)FindObjectOfType(typeof(FinalController));
            _settingPanelController = (ModalDialogService)FindObjectOfType(typeof(ModalDialogService));
            _menuBattle = (MenuBattle)FindObjectOfType(typeof(MenuBattle));
            _keffFullVideo = GameAds.Instance.IsDisableAds()?1:0;
            Messenger.AddListener("FINAL_PANEL_CLICK_UPGRADE",UpGain);
            Messenger.AddListener("ADS_VIDEO_FINISH",AdsFinish);
            Messenger.AddListener("ADS_VIDEO_NO_FINISH",AdsNoFinish);
        }

        public void Init(PrefabInfo[] prefabUnits)
        {
            _progressBarController.Init(prefabUnits);
            _finalController.ClosePanel();
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("FINAL_PANEL_CLICK_UPGRADE",UpGain);
            Messenger.RemoveListener("ADS_VIDEO_FINISH",AdsFinish);
            Messenger.RemoveListener("ADS_VIDEO_NO_FINISH",AdsNoFinish);
        }

        //событие закрытия боя
        public void OpenFinalPanel(bool isWin)
        {
            if (_settingPanelController != null)
            {
                _settingPanelController.Close();
            }
            Camera.main.GetComponent<Blur>().enabled = true;
            // Set before GetCoinWinner runs on the next line, so the panel shows 0 for a loss.
            _keffWin = isWin ? 1 : 0;
            _finalController.OpenPanel(isWin, GetCoinWinner());
            _progressBarController.gameObject.SetActive(false);
            _menuBattle.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets the button from current video readiness, then polls each frame until a video is
        /// ready. If it was not ready at the start, the button is shown again.
        /// </summary>
        public IEnumerator UpdateShowUpgradeGain()
        {
            bool isReadyFullVideo = GameAds.Instance.IsReadyFullVideo();
            _finalController.ShowButtonUpgradeGain(isReadyFullVideo);
            while (!GameAds.Instance.IsReadyFullVideo())
            {
                yield return null;
            }
            if(!isReadyFullVideo)
            _finalController.ShowButtonUpgradeGain(GameAds.Instance.IsReadyFullVideo());
        }

        public void HideButtonUpgradeGain()
        {
            _finalController.ShowButtonUpgradeGain(false);
        }

        private void AdsNoFinish()
        {
            // Resets the multiplier and hides the button only when the reward is already 0, e.g.
            // after a loss.
            if (GetCoinWinner() == 0)
            {
                _keffFullVideo = 0;
                _finalController.ShowButtonUpgradeGain(false);
            }
        }

        /// <summary>
        /// Coins × _keffWin × (1 + _keffFullVideo), rounded. 150 coins give 150 after a win, 300
        /// after a finished video, and 0 after a loss.
        /// </summary>
        public int GetCoinWinner()
        {
            return (int) Math.Round(_coinController.GetValue()*_keffWin*(1+_keffFullVideo));
        }

        /// <summary>
        /// The multiplier is set first, so the reported Jackpot and the displayed result are both
        /// the doubled amount.
        /// </summary>
        private void AdsFinish()
        {
            _keffFullVideo = 1;
            GameSound.Instance.PlayCoin();
            AppMetricaSend();
            _finalController.ShowButtonUpgradeGain(false);
            _finalController.ShowCoinResult(GetCoinWinner());
        }

        private void UpGain()
        {
            GameAds.Instance.ShowFullVideo();
        }

        // общие события
        public void UnitDeath(Characters.Controller.IUnitController unitController)
        {
            // Enemy deaths (GetSide false) add that unit's pointKill coins; player deaths
            // decrement the progress bar for that unit id.
            if (!unitController.GetSide())
            {
                _coinController.AddCoin(unitController.GetPersonCharacter().pointKill);
            }
            else
            {
                _progressBarController.CountDecrement(unitController.GetPersonCharacter().id);   
            }
        }

        public bool IsFullVideo()
        {
            return _isFullVideo;
        }

        public int GetPoint()
        {
            return _coinController.GetValue();
        }
        
        /// <summary>
        /// Reward and coin values are sent as Intervals buckets; BattleManager is looked up on each
        /// call.
        /// </summary>
        private void AppMetricaSend()
        {
            BattleManager battleManager = FindObjectOfType<BattleManager>();
            const string EVENT = "ADS";
            Dictionary<string, object> parametrs = new Dictionary<string, object>();
            parametrs.Add("Jackpot",Intervals.Instance.GetMoneyInterval(GetCoinWinner()));
            parametrs.Add("Coin",Intervals.Instance.GetMoneyInterval(GameData.Instance.playerAchievement.Coin));
            parametrs.Add("OpenGroupGame",GameData.Instance.playerAchievement.GetGroupLevel());
            parametrs.Add("CurrentGroupGame",battleManager.InfoLevel.GetGroupLevel());
            AppMetricaProxy.ReportEvent(EVENT,parametrs);
        }
    }
}
