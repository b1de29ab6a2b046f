/*
 * Builds the scenes used by the level, troop and hero choice tests. Start resets the world for a
 * save folder and registers a sprite, animator override and material under each unit name read
 * from infoUnits. It then installs a builder that gives every scene a loader and, for the three
 * named scenes, its object tree. Tests look objects up by name, child index or Text order, so
 * renaming or reordering children breaks those lookups. Get and Sprite are shared with the tests.
 */
using ChoiseLevel;
using ChoiseTroops;
using ChoiseTroops.Controller;
using InformationOfHero;
using InformationOfHero.Controller;
using InformationOfHero.Panel;
using UI.Buttons;
using UI.Texts;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// The scenes of level, troop and hero choice, with the names, child order and serialized fields
    /// their scripts look up; every other scene the game loads has only its GameLoader.
    /// </summary>
    public static class MenuScenes
    {
        /// <summary>A fresh program that opens the given scene first, unit sprites and models registered.</summary>
        public static void Start(string saves, string scene)
        {
            World.Reset(saves);
            // Only units listed in infoUnits get resources, each registered under paths ending in
            // its name.
            foreach (InitInfoPersonCharacter unit in Rentemex.Property.ReadArray<InitInfoPersonCharacter>("infoUnits"))
            {
                Sprite("Sprites/Units/" + unit.name);
                Host.Register("Character/Animator/" + unit.name, new AnimatorOverrideController());
                Host.Register("Character/Materials/" + unit.name, new Material());
            }
            // The builder runs on every scene load from now on, not only on the first one.
            Host.SceneBuilder = name =>
            {
                Scenes.Loader();
                if (name == "ChoiseLevel")
                {
                    ChoiseLevel();
                }
                else if (name == "ChoiseTroops")
                {
                    ChoiseTroops();
                }
                else if (name == "InformationOfHero")
                {
                    InformationOfHero();
                }
            };
            // Loading and one Step leave the requested scene open when Start returns.
            Host.Load(scene);
            Host.Step();
        }

        public static Sprite Sprite(string path)
        {
            var sprite = new Sprite();
            // The sprite is registered and also returned, so a caller can keep the instance a
            // script will load from that path.
            Host.Register(path, sprite);
            return sprite;
        }

        public static T Get<T>(string name) where T : Component
        {
            // Find sees only active objects. An unknown name makes GetComponent throw a
            // NullReferenceException here instead of returning null.
            return GameObject.Find(name).GetComponent<T>();
        }

        private static void ChoiseLevel()
        {
            Transform canvas = Scenes.Add("Canvas", null).transform;
            Scenes.ModalDialogService(canvas);
            Scenes.Add("Coin", canvas, typeof(Text), typeof(TextCoin));
            // The manager's modal body is what shows the new-unit announcement.
            Host.Set(Scenes.Add("Manager", canvas, typeof(ChoiseLevelManager)).GetComponent<ChoiseLevelManager>(), "_prefabBodyModal", Scenes.Body());
            GameObject panel = Scenes.Add("LevelPanel", canvas, typeof(Image), typeof(ShiftAlphaColorImage), typeof(LevelPanelController));
            var controller = panel.GetComponent<LevelPanelController>();
            // Backgrounds are indexed by group: 0 Meadows, 1 Desert, 2 Mountains, 3 Volcano.
            // LevelChoice's check that group 1 shows Desert depends on this order.
            Host.Set(controller, "_bacgroundLevels", new[] { new Sprite { name = "Meadows" }, new Sprite { name = "Desert" }, new Sprite { name = "Mountains" }, new Sprite { name = "Volcano" } });
            GameObject banner = Scenes.Add("Banner", panel.transform, typeof(Image), typeof(ShiftAlphaColorImage));
            Scenes.Add("TitleLevel", banner.transform, typeof(Text), typeof(ShiftAlphaColorText));
            Transform group = Scenes.Add("LevelGroup", panel.transform).transform;
            // All nine buttons share one open sprite and one closed sprite.
            Sprite open = Sprite("Sprites/Levels/open"), close = Sprite("Sprites/Levels/close");
            for (int i = 1; i <= 9; i++)
            {
                GameObject level = Scenes.Add("Level" + i, group, typeof(Image), typeof(Button), typeof(ButtonLevel), typeof(ShiftAlphaColorImage));
                // Icon is added before Text, so the number label is child 1, which LevelChoice
                // reads with GetChild(1).
                Scenes.Add("Icon", level.transform, typeof(Image));
                Scenes.Add("Text", level.transform, typeof(Text)).GetComponent<Text>().text = i.ToString();
                Host.Set(level.GetComponent<ButtonLevel>(), "_openLevelSprite", open);
                Host.Set(level.GetComponent<ButtonLevel>(), "_closeLevelSprite", close);
                // The button's OnClick entry set in the Inspector.
                level.GetComponent<Button>().onClick.AddListener(() => controller.OnClickLevel(level.transform));
            }
            // The arrows get no listener here. They are found by their names LeftButton and
            // RightButton.
            Scenes.Add("LeftButton", canvas, typeof(Button));
            Scenes.Add("RightButton", canvas, typeof(Button));
        }

        private static void ChoiseTroops()
        {
            Transform canvas = Scenes.Add("Canvas", null).transform;
            Scenes.Add("Coin", canvas, typeof(Text), typeof(TextCoin));
            Transform manager = Scenes.Add("Troops", canvas, typeof(Image), typeof(ChoiseTroopManager)).transform;
            GameObject enemy = Scenes.AddPrefab("EnemyCard", null, typeof(Image), typeof(CardUnit));
            Scenes.AddPrefab("Level", enemy.transform, typeof(Text));
            GameObject player = Scenes.AddPrefab("PlayerCard", null, typeof(Image), typeof(Button), typeof(SpecialtyCardUnit));
            Scenes.AddPrefab("Level", player.transform, typeof(Text));
            Scenes.AddPrefab("Pick", player.transform, typeof(Text));
            foreach (GameObject card in new[] { enemy, player })
            {
                // The panels are named by appending s to the prefab name, giving EnemyCards and
                // PlayerCards.
                GameObject panel = Scenes.Add(card.name + "s", manager, typeof(PanelUnitCards));
                Scenes.Add("Title", panel.transform, typeof(Text));
                Host.Set(panel.GetComponent<PanelUnitCards>(), "_prefabUnitCard", card);
            }
            Scenes.Add("GameButton", canvas, typeof(Button));
            Scenes.Add("Back", canvas, typeof(Button), typeof(ButtonBack));
            Transform tip = Scenes.Add("Tip", canvas, typeof(TipController)).transform;
            Scenes.Add("TipText", tip, typeof(Text));
            Scenes.Add("NextTip", tip, typeof(Button));
        }

        private static void InformationOfHero()
        {
            Transform canvas = Scenes.Add("Canvas", null).transform;
            Transform manager = Scenes.Add("Hero", canvas, typeof(Image), typeof(InformationOfHeroManager)).transform;
            Scenes.Add("Close", manager, typeof(Button));
            Scenes.Add("Back", canvas, typeof(Button), typeof(ButtonBack));
            // The dummy sits at the scene root, outside the canvas, with its mesh on a Body child.
            Scenes.Add("Body", Scenes.Add("Dummy", null, typeof(DummyController)).transform, typeof(SkinnedMeshRenderer));
            Transform info = Scenes.Add("Information", canvas, typeof(Image), typeof(InformationController)).transform;
            Scenes.Add("Characters", info, typeof(Text));
            Transform header = Scenes.Add("Header", info, typeof(PanelHeader)).transform;
            Scenes.Add("Icon", header, typeof(Image));
            Scenes.Add("Name", header, typeof(Text));
            Scenes.Add("Level", header, typeof(Text));
            Transform counters = Scenes.Add("Counters", info, typeof(PanelImages)).transform;
            Scenes.Add("Title", counters, typeof(Text));
            var units = Scenes.Add("Units", counters, typeof(PanelUnits)).GetComponent<PanelUnits>();
            // A counter is an Image and a Button, so it can show a unit's sprite and be clicked.
            Host.Set(units, "_prefabPanelUnit", Scenes.AddPrefab("Counter", null, typeof(Image), typeof(Button), typeof(PanelUnit)));
            Host.Set(units, "_shiftPosition", new Vector2(80f, 0f));
            Host.Set(units, "_count", 4);
            // Type and Description are text panels and the other four are sliders. Every panel
            // gets Title, Value and Bar in that order, so Value is Text index 1.
            foreach (string name in new[] { "Attack", "Health", "Wait", "TimeCreate", "Type", "Description" })
            {
                Transform panel = Scenes.Add(name, info, name == "Type" || name == "Description" ? typeof(PanelText) : typeof(PanelSlider)).transform;
                Scenes.Add("Title", panel, typeof(Text));
                Scenes.Add("Value", panel, typeof(Text));
                Scenes.Add("Bar", panel, typeof(Scrollbar));
            }
        }
    }
}
