/*
 * Shows a market dialog once, when "SPEED_UNINTERACTABLE" is broadcast, and opens the market on
 * the speed tab. Time is frozen while the dialog is open. Closing it restores the previous time
 * scale, reports the close and saves a PlayerPrefs flag that hides the banner from then on. Once
 * the flag is set, Awake skips loading assets and ShowBanner returns early, so the unset fields
 * are never used.
 */
using Market;
using System.Collections.Generic;
using UI.Modal;
using UnityEngine;
using static UI.Modal.ModalController;

namespace UI.Menu.Banner
{
    public class BannerSpeedMarketController : MonoBehaviour
    {
        public const string BANNER_SPEED_MARKET = "BANNER_SPEED_MARKET";

        [SerializeField]
        private GameObject _prefabBodyMarket;
        private ModalDialogService _modalDialogService;

        private Sprite _sprite;
        private ButtonAction _buttonActionClose;

        private float _currentTimeScale;

        private bool IsHidingBanner()
        {
            // Any nonzero stored value hides the banner; CloseBanner writes 1.
            return PlayerPrefs.GetInt(BANNER_SPEED_MARKET, 0) != 0;
        }

        private void Awake()
        {
            Messenger.AddListener("SPEED_UNINTERACTABLE", ShowBanner);

            if (IsHidingBanner())
            {
                return;
            }

            _modalDialogService = FindObjectOfType<ModalDialogService>();

            _sprite = Resources.Load<Sprite>("Sprites/Market/market");
            _buttonActionClose = new ButtonAction()
            {
                Action = CloseBanner,
                Message = GameLabel.Instance.ModalPanelsLabel.buttonOk
            };
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("SPEED_UNINTERACTABLE", ShowBanner);
        }

        private void CloseBanner()
        {
            AppMetricaSendClose();
            _modalDialogService.Close();
            Time.timeScale = _currentTimeScale;
            PlayerPrefs.SetInt(BANNER_SPEED_MARKET, 1);
        }

        private void ShowBanner()
        {
            if (IsHidingBanner())
            {
                return;
            }

            AppMetricaSendOpen();
            // The current scale is saved before it is zeroed. For example, a scale of 1 is stored
            // here and restored in CloseBanner.
            _currentTimeScale = Time.timeScale;
            Time.timeScale = 0;
            // 0 selects the tab that MarketController fills with the speed products.
            MarketController.indexStartTab = 0;
            _modalDialogService.Open(
                name,
                _sprite,
                GameLabel.Instance.ModalPanelsLabel.titleSpeedBannerMarket,
                _prefabBodyMarket,
                false,
                new ButtonAction[]
                {
                    _buttonActionClose
                }
            );
        }

        private void AppMetricaSendOpen()
        {
            string eventName = "BannerSpeedOpen";

            // Coin is sent as an interval from Intervals, not as the raw count.
            Dictionary<string, object> appMetricaParam = new Dictionary<string, object>()
            {
                {"CountRunGame", GameData.Instance.GetCountGames()},
                {"Coin", Intervals.Instance.GetMoneyInterval(GameData.Instance.playerAchievement.Coin)},
                {"OpenGroupGame", GameData.Instance.playerAchievement.GetGroupLevel()}
            };

            AppMetricaProxy.ReportEvent(eventName, appMetricaParam);
        }

        private void AppMetricaSendClose()
        {
            AppMetricaProxy.ReportEvent("BannerSpeedClose", null);
        }
    }
}
