/*
 * Builds the troop choice, roster and market hierarchies that the roster and market tests load,
 * and gives them helpers to read and press modal dialogs. Start only installs the builder after
 * World.Start, so a scene still has to be loaded afterwards, as LoadTroops or Host.Load do. Scenes
 * made through Canvas share the loader, modal service, coin text and back button. Texts adds Text
 * children in the order given, which fixes the indexes tests read back.
 */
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
using static UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The troop choice, the roster and the market body, as their scripts look them up.</summary>
    public static class RosterScenes
    {
        /// <summary>A new program run (the game's statics as a new process has them), then these scenes.</summary>
        public static void Start(string saves, Action<string> scenes)
        {
            World.Start(saves);
            // Scenes loaded from now on are built by this action, which receives the scene name.
            Host.SceneBuilder = scenes;
        }

        public static void Build(string name)
        {
            // Any other name gets an empty scene, without even the loader.
            if (name == "ChoiseTroops")
            {
                Troops();
            }
            else if (name == "AllUnits")
            {
                AllUnits();
            }
        }

        /// <summary>ChoiseTroops as a level click leaves it: the level stored for the scene.</summary>
        public static void LoadTroops(InfoLevel level)
        {
            // The level is written to the between-scenes store first, then the scene is loaded and
            // one frame is run.
            Store.StorageBetweenScenes.WriteStoreInfoLevel(level);
            Host.Load("ChoiseTroops");
            Host.Step();
        }

        public static void Texts(Transform parent, bool prefab, params string[] names)
        {
            // Scene objects and prefab parts go through two Scenes methods with the same
            // signature, so the choice is made once.
            Func<string, Transform, Type[], GameObject> add = prefab ? Scenes.AddPrefab : Scenes.Add;
            foreach (string name in names)
            {
                add(name, parent, new[] { typeof(Text) });
            }
        }

        public static Transform Canvas(bool surprise = false)
        {
            Scenes.Loader();
            Transform canvas = Scenes.Add("Canvas", null).transform;
            Scenes.ModalDialogService(canvas);
            Scenes.Add("Coin", canvas, typeof(Text), typeof(TextCoin));
            Scenes.Add("ButtonBack", canvas, typeof(Button), typeof(ButtonBack));
            // Only the troop and roster scenes ask for the surprise and share buttons.
            if (surprise)
            {
                Host.Set(Scenes.Add("ButtonSurprise", canvas, typeof(Button), typeof(ButtonSurprise)).GetComponent<ButtonSurprise>(), "_prefabBodyModal", Scenes.Body());
                Scenes.Add("ButtonShared", canvas, typeof(Button), typeof(ButtonShared));
            }
            return canvas;
        }

        public static void Troops()
        {
            Transform canvas = Canvas(true);
            Transform manager = Scenes.Add("ChoiseTroops", canvas, typeof(Image), typeof(ChoiseTroops.ChoiseTroopManager)).transform;
            Scenes.Add("GameButton", canvas, typeof(Button));
            foreach (Type card in new[] { typeof(ChoiseTroops.CardUnit), typeof(ChoiseTroops.SpecialtyCardUnit) })
            {
                // Each panel is named after its card type, CardUnit or SpecialtyCardUnit.
                GameObject panel = Scenes.Add(card.Name, manager, typeof(ChoiseTroops.PanelUnitCards));
                Texts(panel.transform, false, "Title");
                // Each panel gets its own Card prefab of its type, with Level then Pick labels.
                GameObject prefab = Scenes.AddPrefab("Card", null, typeof(Image), typeof(Button), card);
                Texts(prefab.transform, true, "Level", "Pick");
                Host.Set(panel.GetComponent<ChoiseTroops.PanelUnitCards>(), "_prefabUnitCard", prefab);
            }
        }

        public static void AllUnits()
        {
            Transform canvas = Canvas(true);
            // The roster card's only Text is Level, so tests read the level as Text index 0.
            GameObject card = Scenes.AddPrefab("Card", null, typeof(Image), typeof(Button), typeof(ButtonOutline), typeof(AllUnit.CardUnit));
            Scenes.AddPrefab("Icon", card.transform, typeof(Image));
            Texts(card.transform, true, "Level");
            Host.Set(Scenes.Add("Units", canvas, typeof(AllUnitController)).GetComponent<AllUnitController>(), "_prefabUnit", card);
            Scenes.Add("AllUnits", canvas, typeof(Image), typeof(AllUnit.AllUnitsManager));

            // Title is the panel's first Text, which Caption("InfoPanel") reads as the unit name.
            Transform info = Scenes.Add("InfoPanel", canvas, typeof(InfoPanelController)).transform;
            Texts(info, false, "Title", "Characteristics");
            foreach (string name in new[] { "Attack", "Health", "TimeCreate" })
            {
                Transform slider = Scenes.Add(name, info, typeof(PanelSlider)).transform;
                Texts(slider, false, "Title", "Value");
                Scenes.Add("Bar", slider, typeof(Scrollbar));
            }
            Texts(Scenes.Add("TypeAttack", info, typeof(PanelText)).transform, false, "Title", "Value");
            // Price is added before Text, so Caption gives the price and index 1 gives the
            // button's word.
            Texts(Scenes.Add("ButtonUpgrade", info, typeof(Button)).transform, false, "Price", "Text");
            Texts(Scenes.Add("ButtonInfo", info, typeof(Button)).transform, false, "Text");
            Texts(Scenes.Add("ButtonSelect", info, typeof(Button)).transform, false, "Text");
            // The banner opens the same market body that the menu's market button opens.
            GameObject banner = Scenes.Add("BannerMoney", canvas, typeof(BannerMoneyMarketController));
            Host.Set(banner.GetComponent<BannerMoneyMarketController>(), "_prefabBodyMarket", MarketBody());
        }

        /// <summary>The speed tab and the coin tab, each opening its panel of full or lite cards.</summary>
        public static GameObject MarketBody()
        {
            GameObject market = Scenes.AddPrefab("Market", null, typeof(MarketController));
            Host.Set(market.GetComponent<MarketController>(), "_prefabBodyText", Scenes.Body());
            foreach (Type type in new[] { typeof(FullCard), typeof(LiteCard) })
            {
                bool full = type == typeof(FullCard);
                // The tab is named for its panel: TabSpeed for full cards and TabMoney for lite
                // ones.
                GameObject tab = Scenes.AddPrefab(full ? "TabSpeed" : "TabMoney", market.transform, typeof(Image), typeof(Button), typeof(ButtonTab));
                GameObject card = Scenes.AddPrefab(type.Name, null, typeof(Image), type);
                // Full cards list Title first and lite cards only Value. A card's first Text is
                // therefore its title or its coin amount.
                Texts(card.transform, true, full ? new[] { "Title", "Value", "Description" } : new[] { "Value" });
                Scenes.AddPrefab("Icon", card.transform, typeof(Image));
                GameObject buy = Scenes.AddPrefab("Buy", card.transform, typeof(Button), typeof(Image));
                Texts(buy.transform, true, "Price");
                Scenes.AddPrefab("Currency", buy.transform, typeof(Image));
                // Each tab owns one ItemPanel holding its card prefab.
                var panel = Scenes.AddPrefab("Panel", market.transform, typeof(ItemPanel)).GetComponent<ItemPanel>();
                Host.Set(panel, "_prefabItemCard", card);
                Host.Set(tab.GetComponent<ButtonTab>(), "_bodyItemPanel", panel);
            }
            return market;
        }

        /// <summary>The open modal's title, or null when no modal shows.</summary>
        public static string ModalTitle()
        {
            ModalController modal = FindObjectOfType<ModalController>();
            // The title is the modal's first Text.
            return modal == null ? null : modal.GetComponentInChildren<Text>().text;
        }

        public static bool PressModalButton(string caption)
        {
            // The buttons sit under the third child of the modal's first child. First throws if no
            // button's first Text matches the caption, and with no modal open the transform access
            // throws.
            Transform buttons = FindObjectOfType<ModalController>().transform.GetChild(0).GetChild(2);
            return Host.Press(buttons.GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>().text == caption));
        }

        public static string Caption(string name)
        {
            // Only the first Text under the object is read, so child order decides what counts as
            // the caption.
            return GameObject.Find(name).GetComponentInChildren<Text>().text;
        }
    }
}
