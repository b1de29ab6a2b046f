/*
 * Drives the market screen. On Start it reports an open event, fills the two child tabs with the
 * speed and money product groups, selects the tab given by the static indexStartTab and refreshes
 * all tabs. Buy requests from item panels go either to the store or straight to GameInApp. A
 * "BUY_COMPLETED" message refreshes the tabs and opens a confirmation dialog. Messages are handled
 * only while the component is enabled.
 */
using Market.UI;
using System.Collections.Generic;
using UI.Modal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Market
{
    public class MarketController : MonoBehaviour
    {
        private ButtonTab[] _buttonTabs;

        [SerializeField]
        private GameObject _prefabBodyText;

        /// <summary>
        /// Set by other screens before the market starts: 0 selects the speed tab and 1 the money
        /// tab, matching Init. It must stay below the number of child tabs.
        /// </summary>
        public static int indexStartTab;
        private ButtonTab _selectedButtontab;

        private ModalDialogService _modalDialogService;



        private void Awake()
        {
            // Collected in Awake, so the tab array exists before Start and before any message
            // registered in OnEnable can arrive.
            _buttonTabs = GetComponentsInChildren<ButtonTab>();
            _modalDialogService = FindObjectOfType<ModalDialogService>();
        }

        void Start()
        {
            AppMetricaSendOpen();

            Init();
            SelectedTab(_buttonTabs[indexStartTab]);
            RefreshButtonTabs();
        }

        private void OnEnable()
        {
            Messenger<ButtonTab>.AddListener(ButtonTab.BUTTON_TAB_CLICK, SelectedTab);
            Messenger<ItemPanel>.AddListener(ItemPanel.ITEM_PANEL_BUY, BuyCard);
            Messenger<AbstractProduct>.AddListener("BUY_COMPLETED", BuyCompleted);
        }

        private void OnDisable()
        {
            Messenger<ButtonTab>.RemoveListener(ButtonTab.BUTTON_TAB_CLICK, SelectedTab);
            Messenger<ItemPanel>.RemoveListener(ItemPanel.ITEM_PANEL_BUY, BuyCard);
            Messenger<AbstractProduct>.RemoveListener("BUY_COMPLETED", BuyCompleted);
        }

        private void RefreshButtonTabs()
        {
            for (int i = 0; i < _buttonTabs.Length; i++)
            {
                _buttonTabs[i].RefreshPanel();
            }
        }

        private void BuyCompleted(AbstractProduct product)
        {
            RefreshButtonTabs();
            // The product title is written into the body prefab's Text before the prefab is passed
            // to Open.
            _prefabBodyText.GetComponent<Text>().text = product.Title;
            _modalDialogService.Open(
                product.Id,
                product.Icon,
                GameLabel.Instance.ModalPanelsLabel.titleBuyCompleted,
                _prefabBodyText, 
                false,
                new ModalController.ButtonAction[]
            {
                new ModalController.ButtonAction()
                {
                    Action = OnClickOk,
                    Message = GameLabel.Instance.ModalPanelsLabel.buttonOk
                }
            });
        }

        private void OnClickOk()
        {
            _modalDialogService.Close();
        }

        private void BuyCard(ItemPanel itemPanel)
        {
            // Real-money products go through the store purchase flow by id. All other products are
            // applied at once through GameInApp.
            if (itemPanel.Product.IsRealMoney)
            {
                GameInApp.Instance.BuyProductID(itemPanel.Product.Id);
            } else
            {
                GameInApp.Instance.ApplayProduct(itemPanel.Product);
            }

            // The buy event is reported as soon as the purchase starts, before any store result is
            // known.
            AppMetricaSendBuy(itemPanel.Product);
        }

        private void SelectedTab(ButtonTab buttonTab)
        {
            // Selecting the current tab again does nothing. On the first call the field is null,
            // so every tab gets its state set.
            if (_selectedButtontab == buttonTab)
            {
                return;
            }

            for (int i = 0; i < _buttonTabs.Length; i++)
            {
                if (_buttonTabs[i] == buttonTab)
                {
                    _buttonTabs[i].SetState(true);
                } else
                {
                    _buttonTabs[i].SetState(false);
                }
            }

            _selectedButtontab = buttonTab;
        }

        private void Init()
        {
            // Needs at least two ButtonTab children. Index 0 gets the speed products and index 1
            // the money products.
            _buttonTabs[0].Init(GameInApp.Instance.GroupSpeedX2Products);
            _buttonTabs[1].Init(GameInApp.Instance.GroupMoneyProducts);
        }

        private void AppMetricaSendOpen()
        {
            string eventName = "OpenMarket";

            // The coin count is reported as an interval from Intervals, not as the raw amount. The
            // buy event sends the same parameter set.
            Dictionary<string, object> appMetricaParam = new Dictionary<string, object>()
            {
                {"Scence", SceneManager.GetActiveScene().name},
                {"CountRunGame", GameData.Instance.GetCountGames()},
                {"OpenGroupGame", GameData.Instance.playerAchievement.GetGroupLevel()},
                {"Coin", Intervals.Instance.GetMoneyInterval(GameData.Instance.playerAchievement.Coin)},
                {"CurrentSpeedX2", GameData.Instance.playerAchievement.speed_x2},
                {"NoAds", GameAds.Instance.IsDisableAds()}
            };

            AppMetricaProxy.ReportEvent(eventName, appMetricaParam);
        }

        private void AppMetricaSendBuy(AbstractProduct product)
        {
            // The product id is appended to the event name, so id "coins_100" gives
            // "BuyProduct_coins_100".
            string eventName = $"{"BuyProduct"}_{product.Id}";

            Dictionary<string, object> appMetricaParam = new Dictionary<string, object>()
            {
                {"Scence", SceneManager.GetActiveScene().name},
                {"CountRunGame", GameData.Instance.GetCountGames()},
                {"OpenGroupGame", GameData.Instance.playerAchievement.GetGroupLevel()},
                {"Coin", Intervals.Instance.GetMoneyInterval(GameData.Instance.playerAchievement.Coin)},
                {"CurrentSpeedX2", GameData.Instance.playerAchievement.speed_x2},
                {"NoAds", GameAds.Instance.IsDisableAds()}
            };

            AppMetricaProxy.ReportEvent(eventName, appMetricaParam);
        }
    }
}
