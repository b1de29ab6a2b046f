using System;
using System.Linq;
using System.Reflection;
using AllUnit.Controller;
using InformationOfHero.Panel;
using Market;
using Market.UI;
using UI.Buttons;
using UI.Menu.Banner;
using UI.Modal;
using UI.Texts;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The scenes of the troop choice, the roster and the market body, with the names, child order
    /// and serialized fields their scripts look up.
    /// </summary>
    public static class RosterScenes
    {
        /// <summary>
        /// A new program run that starts on the start scene and then uses these scenes. The game's
        /// statics that a run starts with are set back first, as a new process has them.
        /// </summary>
        public static void Start(string saves, Action<string> scenes)
        {
            AllUnit.AllUnitsManager.pairPositionIdUnit = new Pair<int, int>(0, 0);
            MarketController.indexStartTab = 0;
            typeof(RatePanel).GetField("_isBack", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            World.Start(saves);
            Host.SceneBuilder = scenes;
        }

        /// <summary>ChoiseTroops, entered as a level click leaves it: the level stored for the scene.</summary>
        public static void LoadTroops(InfoLevel level)
        {
            Store.StorageBetweenScenes.WriteStoreInfoLevel(level);
            Host.Load("ChoiseTroops");
            Host.Step();
        }

        public static Transform Canvas()
        {
            Scenes.Loader();
            Transform canvas = Scenes.Add("Canvas", null).transform;
            Scenes.ModalDialogService(canvas);
            Scenes.Add("Coin", canvas, typeof(Text), typeof(TextCoin));
            Scenes.Add("ButtonBack", canvas, typeof(Button), typeof(ButtonBack));
            return canvas;
        }

        public static void Troops()
        {
            Transform canvas = Canvas();
            GameObject manager = Scenes.Add("ChoiseTroops", canvas, typeof(Image), typeof(ChoiseTroops.ChoiseTroopManager));
            Scenes.Add("GameButton", canvas, typeof(Button));
            Type[] cards = { typeof(ChoiseTroops.CardUnit), typeof(ChoiseTroops.SpecialtyCardUnit) };
            foreach (Type card in cards)
            {
                GameObject panel = Scenes.Add(card.Name, manager.transform, typeof(ChoiseTroops.PanelUnitCards));
                Scenes.Add("Title", panel.transform, typeof(Text));
                GameObject prefab = Scenes.AddPrefab("Card", null, typeof(Image), typeof(Button), card);
                Scenes.AddPrefab("Level", prefab.transform, typeof(Text));
                Scenes.AddPrefab("Pick", prefab.transform, typeof(Text));
                Host.Set(panel.GetComponent<ChoiseTroops.PanelUnitCards>(), "_prefabUnitCard", prefab);
            }
        }

        public static void AllUnits()
        {
            Transform canvas = Canvas();
            GameObject card = Scenes.AddPrefab("Card", null, typeof(Image), typeof(Button), typeof(ButtonOutline), typeof(AllUnit.CardUnit));
            Scenes.AddPrefab("Icon", card.transform, typeof(Image));
            Scenes.AddPrefab("Level", card.transform, typeof(Text));
            Host.Set(Scenes.Add("Units", canvas, typeof(AllUnitController)).GetComponent<AllUnitController>(), "_prefabUnit", card);
            Scenes.Add("AllUnits", canvas, typeof(Image), typeof(AllUnit.AllUnitsManager));

            Transform info = Scenes.Add("InfoPanel", canvas, typeof(InfoPanelController)).transform;
            Scenes.Add("Title", info, typeof(Text));
            Scenes.Add("Characteristics", info, typeof(Text));
            foreach (string name in new[] { "Attack", "Health", "TimeCreate" })
            {
                Transform slider = Scenes.Add(name, info, typeof(PanelSlider)).transform;
                Scenes.Add("Title", slider, typeof(Text));
                Scenes.Add("Value", slider, typeof(Text));
                Scenes.Add("Bar", slider, typeof(Scrollbar));
            }
            Transform type = Scenes.Add("TypeAttack", info, typeof(PanelText)).transform;
            Scenes.Add("Title", type, typeof(Text));
            Scenes.Add("Value", type, typeof(Text));
            foreach (string name in new[] { "ButtonUpgrade", "ButtonInfo", "ButtonSelect" })
            {
                Transform button = Scenes.Add(name, info, typeof(Button)).transform;
                if (name == "ButtonUpgrade")
                {
                    Scenes.Add("Price", button, typeof(Text));
                }
                Scenes.Add("Text", button, typeof(Text));
            }

            GameObject banner = Scenes.Add("BannerMoney", canvas, typeof(BannerMoneyMarketController));
            Host.Set(banner.GetComponent<BannerMoneyMarketController>(), "_prefabBodyMarket", MarketBody());
        }

        /// <summary>
        /// The market body: the speed tab and the coin tab (in that order), each opening its panel of
        /// cards. Full cards: title, amount, description, icon, then the buy button with its price
        /// and currency icon; lite cards: amount, icon, buy button.
        /// </summary>
        public static GameObject MarketBody()
        {
            GameObject market = Scenes.AddPrefab("Market", null, typeof(MarketController));
            Host.Set(market.GetComponent<MarketController>(), "_prefabBodyText", Scenes.Body());
            ButtonTab[] tabs =
            {
                Scenes.AddPrefab("TabSpeed", market.transform, typeof(Image), typeof(Button), typeof(ButtonTab)).GetComponent<ButtonTab>(),
                Scenes.AddPrefab("TabMoney", market.transform, typeof(Image), typeof(Button), typeof(ButtonTab)).GetComponent<ButtonTab>()
            };
            Type[] cards = { typeof(FullCard), typeof(LiteCard) };
            for (int i = 0; i < tabs.Length; i++)
            {
                GameObject card = Scenes.AddPrefab(cards[i].Name, null, typeof(Image), cards[i]);
                string[] texts = i == 0 ? new[] { "Title", "Value", "Description" } : new[] { "Value" };
                foreach (string text in texts)
                {
                    Scenes.AddPrefab(text, card.transform, typeof(Text));
                }
                Scenes.AddPrefab("Icon", card.transform, typeof(Image));
                GameObject buy = Scenes.AddPrefab("Buy", card.transform, typeof(Button), typeof(Image));
                Scenes.AddPrefab("Price", buy.transform, typeof(Text));
                Scenes.AddPrefab("Currency", buy.transform, typeof(Image));

                GameObject panel = Scenes.AddPrefab("Panel" + i, market.transform, typeof(ItemPanel));
                Host.Set(panel.GetComponent<ItemPanel>(), "_prefabItemCard", card);
                Host.Set(tabs[i], "_bodyItemPanel", panel.GetComponent<ItemPanel>());
            }
            return market;
        }

        /// <summary>The open modal's title, or null when no modal shows.</summary>
        public static string ModalTitle()
        {
            ModalController modal = UnityEngine.Object.FindObjectOfType<ModalController>();
            return modal == null ? null : modal.GetComponentInChildren<Text>().text;
        }

        /// <summary>The captions of the open modal's action buttons.</summary>
        public static string[] ModalButtons()
        {
            return ModalActions().Select(b => b.GetComponentInChildren<Text>().text).ToArray();
        }

        public static bool PressModalButton(string caption)
        {
            return Host.Press(ModalActions().First(b => b.GetComponentInChildren<Text>().text == caption));
        }

        private static Button[] ModalActions()
        {
            ModalController modal = UnityEngine.Object.FindObjectOfType<ModalController>();
            return modal.transform.GetChild(0).GetChild(2).GetComponentsInChildren<Button>();
        }

        public static string CoinText()
        {
            return GameObject.Find("Coin").GetComponent<Text>().text;
        }
    }
}
