/*
 * Offers the no-ads purchase in a dialog after an "ADS_VIDEO_FINISH" message. It shows only when
 * ads are still on and the watched-ad count equals _countLookAdsToShowBanner exactly (3 by
 * default). Sprites and button actions are prepared in Awake only while that count is still below
 * the threshold. The buy button closes the dialog, reports the click and starts the store purchase
 * of the no-ads product by its id.
 */
using System.Collections.Generic;
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;
using static UI.Modal.ModalController;

namespace UI.Menu.Banner
{
    public class BannerPremiumController : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefabBodyModal;
        private ModalDialogService _modalDialogService;

        private Sprite _sprite;
        private ButtonAction _buttonActionClose;
        private ButtonAction _buttonActionBuy;

        /// <summary>
        /// Set in the Inspector. The banner shows on an "ADS_VIDEO_FINISH" that arrives while the
        /// watched-ad count equals this value.
        /// </summary>
        [SerializeField]
        private int _countLookAdsToShowBanner = 3;


        private bool IsHidingBanner()
        {
            // Uses != so the banner appears for one exact count only. With a threshold of 3,
            // counts of 2 and 4 both hide it.
            return GameAds.Instance.IsDisableAds() || GameAds.Instance.GetCountLookedAds() != _countLookAdsToShowBanner;
        }

        private bool IsInitBanner()
        {
            // Assets load while the threshold is still ahead, so the banner is ready in a scene
            // where a later finished video hits the count.
            return !GameAds.Instance.IsDisableAds() && GameAds.Instance.GetCountLookedAds() < _countLookAdsToShowBanner;
        }

        private void Awake()
        {
            Messenger.AddListener("ADS_VIDEO_FINISH", ShowBanner);

            // The listener is registered before this return; ShowBanner hides itself in scenes
            // where the service and buttons were never set: there ads are off or the count is at or past it.
            if (!IsInitBanner())
            {
                return;
            }

            _modalDialogService = FindObjectOfType<ModalDialogService>();

            _sprite = Resources.Load<Sprite>("Sprites/Market/no_ads");
            _buttonActionClose = new ButtonAction()
            {
                Action = CloseBanner,
                Message = GameLabel.Instance.ModalPanelsLabel.buttonOk
            };

            // The buy button has its own money sprite; the close button has none.
            _buttonActionBuy = new ButtonAction()
            {
                Sprite = Resources.Load<Sprite>("Sprites/Market/money"),
                Action = BuyNoAds,
                Message = GameLabel.Instance.ModalPanelsLabel.buttonTake
            };
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener("ADS_VIDEO_FINISH", ShowBanner);
        }

        private void CloseBanner()
        {
            _modalDialogService.Close();
        }

        /// <summary>
        /// The dialog closes before the purchase starts. The click is reported whether or not the
        /// purchase then completes.
        /// </summary>
        private void BuyNoAds()
        {
            CloseBanner();
            AppMetricaSendBuy();
            GameInApp.Instance.BuyProductID(GameInApp.Instance.NoAdsProduct.Id);
        }

        private void ShowBanner()
        {
            if (IsHidingBanner())
            {
                return;
            }

            AppMetricaSendOpen();
            // The body text is set on the prefab before the prefab is passed to Open.
            _prefabBodyModal.GetComponent<Text>().text = GameLabel.Instance.ModalPanelsLabel.bodyPremiumBannerMarket;

            _modalDialogService.Open(
                name,
                _sprite,
                GameLabel.Instance.ModalPanelsLabel.titlePremiumBannerMarket,
                _prefabBodyModal,
                false,
                new ButtonAction[]
                {
                    _buttonActionBuy,
                    _buttonActionClose
                }
            );
        }

        private void AppMetricaSendOpen()
        {
            string eventName = "BannerPremiumOpen";

            // Coin is reported as an interval from Intervals rather than as the raw amount.
            Dictionary<string, object> appMetricaParam = new Dictionary<string, object>()
            {
                {"CountRunGame", GameData.Instance.GetCountGames()},
                {"Coin", Intervals.Instance.GetMoneyInterval(GameData.Instance.playerAchievement.Coin)},
                {"OpenGroupGame", GameData.Instance.playerAchievement.GetGroupLevel()}
            };

            AppMetricaProxy.ReportEvent(eventName, appMetricaParam);
        }

        private void AppMetricaSendBuy()
        {
            string eventName = "ClickBuyNoAds";

            Dictionary<string, object> appMetricaParam = new Dictionary<string, object>()
            {
                {"ParentPanel", "Banner"}
            };

            AppMetricaProxy.ReportEvent(eventName, appMetricaParam);
        }
    }
}
