/*
 * Opens a market dialog when "NO_MONEY_FOR_UPGRADE_UNIT" is broadcast. It first sets
 * MarketController.indexStartTab to 1, so a market started after this opens on the money tab.
 * Opening and closing are each reported to analytics, and the single OK button closes the dialog.
 */
using Market;
using System.Collections.Generic;
using UI.Modal;
using UnityEngine;
using static UI.Modal.ModalController;

namespace UI.Menu.Banner
{
    public class BannerMoneyMarketController : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefabBodyMarket;
        private ModalDialogService _modalDialogService;

        private Sprite _sprite;
        private ButtonAction _buttonActionClose;

        private void Awake()
        {
            Messenger.AddListener("NO_MONEY_FOR_UPGRADE_UNIT", ShowBanner);
            _modalDialogService = FindObjectOfType<ModalDialogService>();

            _sprite = Resources.Load<Sprite>("Sprites/Market/market");
            // The OK action is built once here and reused every time the dialog opens.
            _buttonActionClose = new ButtonAction()
            {
                Action = CloseBanner,
                Message = GameLabel.Instance.ModalPanelsLabel.buttonOk
            };
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("NO_MONEY_FOR_UPGRADE_UNIT", ShowBanner);
        }

        private void CloseBanner()
        {
            AppMetricaSendClose();
            _modalDialogService.Close();
        }

        private void ShowBanner()
        {
            AppMetricaSendOpen();
            // Must be set before Open, because MarketController reads the index only in its Start.
            MarketController.indexStartTab = 1;
            _modalDialogService.Open(
                name,
                _sprite,
                GameLabel.Instance.ModalPanelsLabel.titleMoneyBannerMarket,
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
            string eventName = "BannerMoneyOpen";

            Dictionary<string, object> appMetricaParam = new Dictionary<string, object>()
            {
                {"OpenGroupGame", GameData.Instance.playerAchievement.GetGroupLevel()}
            };

            AppMetricaProxy.ReportEvent(eventName, appMetricaParam);
        }

        private void AppMetricaSendClose()
        {
            AppMetricaProxy.ReportEvent("BannerMoneyClose", null);
        }
    }
}
