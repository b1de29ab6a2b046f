/*
 * Builds the menu and battle scenes in code and drives them through Host presses and frame steps.
 * The tests check that the settings toggles mute sound and music, hide damage numbers and switch
 * off shadows. Run resets the World over a save folder and hands it a builder that dispatches on
 * the scene name. Each test runs the same save folder twice, so its second half sees only what the
 * first half persisted. Icon reads a toggle's second Image, which holds its current state sprite.
 */
using Battle;
using UI.Buttons;
using UI.Menu;
using UI.Menu.Controller;
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    public class SettingsAndDialogs
    {
        /// <summary>
        /// Assert.Same compares references, so these three distinct instances let the tests tell
        /// exactly which sprite a toggle or dialog is showing.
        /// </summary>
        private static readonly Sprite On = new Sprite { name = "on" };
        private static readonly Sprite Off = new Sprite { name = "off" };
        private static readonly Sprite SettingsIcon = new Sprite { name = "settings" };
        /// <summary>
        /// Only normal (white) and disabled (red) matter to the tests: the item icon's colour tells
        /// whether the settings item is interactable yet.
        /// </summary>
        private static readonly ColorBlock Tints = new ColorBlock
        {
            normalColor = Color.white, highlightedColor = Color.green, pressedColor = Color.gray, disabledColor = Color.red
        };

        /// <summary>A toggle of the settings body: its own Image, then the icon Image.</summary>
        private static T Toggle<T>(string name, Transform body) where T : Component
        {
            GameObject toggle = Scenes.AddPrefab(name, body, typeof(Button), typeof(Image), typeof(T));
            Scenes.AddPrefab("Icon", toggle.transform, typeof(Image));
            // Every toggle gets the same On/Off pair, so Icon can be compared against On or Off
            // whatever the toggle controls.
            Host.Set(toggle.GetComponent<T>(), "_spriteOn", On);
            Host.Set(toggle.GetComponent<T>(), "_spriteOff", Off);
            return toggle.GetComponent<T>();
        }

        /// <summary>
        /// A menu scene: the sliding menu whose one item opens the settings dialog (sound and music),
        /// and the old settings panel, opened by a button wired in the Inspector.
        /// </summary>
        private static void Menu()
        {
            Scenes.Loader();
            GameObject canvas = Scenes.Add("Canvas", null);
            Scenes.ModalDialogService(canvas.transform);
            GameObject menu = Scenes.Add("Menu", canvas.transform, typeof(Setting));
            // Pressing ButtonMenu is what makes the ButtonSetting item appear, since the test
            // finds no ButtonSetting before this press.
            Host.Set(menu.GetComponent<Setting>(), "settingButton", Scenes.Add("ButtonMenu", menu.transform, typeof(Button)).GetComponent<Button>());
            // ButtonBodyColor tints the item and MoveObject slides it, and the item stays disabled
            // until the slide ends.
            GameObject item = Scenes.Add("ButtonSetting", menu.transform, typeof(Image), typeof(ButtonBodyColor), typeof(MoveObject), typeof(ButtonSetting));
            // The slide's end point, which the test asserts after a one-second run.
            item.transform.localPosition = new Vector3(0, -150, 0);
            item.GetComponent<MoveObject>().speed = 300;
            // The tints are written through ColorBlockComponent, the type GetComponent resolves
            // here for the item's colour component.
            Host.Set(item.GetComponent<ColorBlockComponent>(), "_bodyColor", Tints);
            Scenes.Add("Icon", item.transform, typeof(Image));
            // The settings body is a prefab, not a scene object; ButtonSetting receives it below
            // and the dialog shows a copy holding the Sound and Music toggles.
            GameObject body = Scenes.AddPrefab("SettingBody", null);
            Toggle<ButtonSound>("Sound", body.transform);
            // The second toggle is flagged as music, so pressing it mutes GameMusic's AudioSource
            // rather than GameSound.
            Host.Set(Toggle<ButtonSound>("Music", body.transform), "_isMusic", true);
            Host.Set(item.GetComponent<ButtonSetting>(), "_bodySetting", body);

            // The older settings panel is a separate route to settings: it starts hidden and is
            // opened only through ButtonPanel's listener.
            var panel = Scenes.Add("SettingPanel", canvas.transform, typeof(SettingModalController)).GetComponent<SettingModalController>();
            Scenes.Add("Title", panel.transform, typeof(Text));
            Scenes.Add("PanelClose", panel.transform, typeof(Button));
            Scenes.Add("ButtonPanel", canvas.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.Open);
        }

        /// <summary>A battle scene with what pausing needs, whose settings body holds damage numbers and shadows.</summary>
        private static void Battle()
        {
            Scenes.Loader();
            // Blur on the camera tagged MainCamera is part of what the pause dialog needs, per the
            // method summary.
            Scenes.Add("Main Camera", null, typeof(Camera), typeof(Blur)).tag = "MainCamera";
            // Shadows start Hard so the Shadow toggle's switch to None can be observed.
            Scenes.Add("Light", null, typeof(Light)).GetComponent<Light>().shadows = LightShadows.Hard;
            Host.Set(Scenes.Add("HashScoreText", null, typeof(HashScoreText)).GetComponent<HashScoreText>(), "prefabScoreText", Host.Prefab("ScoreText"));
            GameObject canvas = Scenes.Add("Canvas", null);
            Scenes.ModalDialogService(canvas.transform);
            GameObject body = Scenes.AddPrefab("BattleSettingBody", null);
            Toggle<ButtonDamage>("Damage", body.transform);
            Toggle<ButtonShadow>("Shadow", body.transform);
            // MenuBattle gets the battle settings body as the content it puts in the pause dialog.
            Host.Set(Scenes.Add("MenuBattle", canvas.transform, typeof(MenuBattle)).GetComponent<MenuBattle>(), "_prefabModalSettingBody", body);
            Scenes.Add("Features", canvas.transform, typeof(FeatureController));
            GameObject speed = Scenes.Add("ButtonSpeedX2", canvas.transform, typeof(Button), typeof(Image), typeof(ButtonSpeedX2));
            Scenes.Add("Value", speed.transform, typeof(Text));
            Scenes.Add("Balance", speed.transform, typeof(Text));
            Scenes.Add("ButtonPause", canvas.transform, typeof(Button), typeof(ButtonPause));
        }

        private static void Run(string saves, string scene)
        {
            // World.Reset receives the builder for scenes it loads. Names other than Menu and
            // Battle get an empty scene here.
            World.Reset(saves, name =>
            {
                if (name == "Menu")
                {
                    Menu();
                }
                else if (name == "Battle")
                {
                    Battle();
                }
            });
            // Registered before the scene loads; the settings dialog's header image is then
            // asserted to be this exact sprite.
            Host.Register("Sprites/Menu/settings", SettingsIcon);
            Host.Load(scene);
            Host.Step();
        }

        private static Sprite Icon(string toggle)
        {
            // Index 1 skips the toggle's own Image, relying on Toggle adding its own Image before
            // the Icon child.
            return GameObject.Find(toggle).GetComponentsInChildren<Image>()[1].sprite;
        }

        private static ModalController Modal()
        {
            return Object.FindObjectOfType<ModalController>();
        }

        [Fact]
        public void TheSettingsDialogMutesSoundAndMusicForLaterRuns()
        {
            string saves = World.NewSaveFolder();
            Run(saves, "Menu");
            Assert.Null(GameObject.Find("ButtonSetting"));
            Assert.Null(GameObject.Find("SettingPanel"));

            // Press reports whether the press reached an interactable button.
            Assert.True(Host.Press("ButtonMenu"));
            Image itemIcon = GameObject.Find("ButtonSetting").GetComponentsInChildren<Image>()[1];
            Assert.Equal(Color.red, itemIcon.color);
            // While the item is still sliding it is disabled: its icon shows the red tint and the
            // press fails.
            Assert.False(Host.Press("ButtonSetting"));
            Host.Run(1);
            Assert.Equal(new Vector3(0, -150, 0), GameObject.Find("ButtonSetting").transform.localPosition);
            Assert.Equal(Color.white, itemIcon.color);

            Assert.True(Host.Press("ButtonSetting"));
            Host.Step();
            Assert.Equal("Settings", Modal().GetComponentInChildren<Text>().text);
            // The third Image in the modal is the header icon, loaded from the path Run
            // registered.
            Assert.Same(SettingsIcon, Modal().GetComponentsInChildren<Image>()[2].sprite);
            Assert.Same(On, Icon("Sound"));
            Assert.True(Host.Press("Sound"));
            Assert.True(Host.Press("Music"));
            Assert.Same(Off, Icon("Music"));
            Assert.True(GameSound.Instance.GetMute());
            Assert.True(GameMusic.Instance.GetComponent<AudioSource>().mute);

            GameObject prize = Scenes.AddPrefab("Prize", null, typeof(BodyPrize));
            Scenes.AddPrefab("Count", prize.transform, typeof(Text));
            Scenes.AddPrefab("Description", prize.transform, typeof(Text));
            prize.GetComponent<BodyPrize>().Init(500, "500 coins");
            // A second dialog opened over the settings hides its content and, with false passed,
            // shows no Close button; its one action button reads "Take".
            Object.FindObjectOfType<ModalDialogService>().Open("prize", "Prize", prize, false, new ModalController.ButtonAction { Message = "Take" });
            Assert.Equal("Prize", Modal().GetComponentInChildren<Text>().text);
            Assert.Null(GameObject.Find("Close"));
            Assert.Null(GameObject.Find("Sound"));
            Assert.Equal("500", GameObject.Find("Count").GetComponent<Text>().text);
            // Pressing the action closes the prize dialog and destroys its content, and the
            // settings dialog comes back underneath.
            Assert.True(Host.Press("ButtonAction(Clone)"));
            Host.Step();
            Assert.Equal("Settings", Modal().GetComponentInChildren<Text>().text);
            Assert.Null(GameObject.Find("Prize(Clone)"));
            Assert.True(Host.Press("Close"));
            Assert.Null(Modal());

            // The old panel path is checked on the same scene; closing it hides SettingPanel
            // again.
            Assert.True(Host.Press("ButtonPanel"));
            Assert.Equal("Settings", GameObject.Find("Title").GetComponent<Text>().text);
            Assert.True(Host.Press("PanelClose"));
            Assert.Null(GameObject.Find("SettingPanel"));
            Assert.Empty(Host.Exceptions);

            // A second run over the same saves rebuilds the scene, so both mutes and both Off
            // icons must come from persisted settings.
            Run(saves, "Menu");
            Assert.True(GameSound.Instance.GetMute());
            Assert.True(GameMusic.Instance.GetMute());
            Host.Press("ButtonMenu");
            Host.Run(1);
            Host.Press("ButtonSetting");
            Host.Step();
            Assert.Same(Off, Icon("Sound"));
            Assert.Same(Off, Icon("Music"));
        }

        [Fact]
        public void TheBattleSettingsHideDamageNumbersAndShadowsForLaterBattles()
        {
            string saves = World.NewSaveFolder();
            Run(saves, "Battle");
            Assert.True(HashScoreText.Instance.enabled);

            // Pausing opens the settings dialog directly, with no Close button, so the toggles are
            // reachable at once.
            Assert.True(Host.Press("ButtonPause"));
            Assert.Equal("Settings", Modal().GetComponentInChildren<Text>().text);
            Assert.Null(GameObject.Find("Close"));
            Assert.Same(On, Icon("Damage"));
            Assert.True(Host.Press("Damage"));
            Assert.True(Host.Press("Shadow"));
            // Hiding damage numbers disables the HashScoreText instance, and turning shadows off
            // sets the scene light to None.
            Assert.False(HashScoreText.Instance.enabled);
            Assert.Same(Off, Icon("Damage"));
            Assert.Equal(LightShadows.None, Object.FindObjectOfType<Light>().shadows);
            Assert.Same(Off, Icon("Shadow"));
            // Exactly one analytics event is expected for the damage toggle, carrying its new
            // state false.
            Assert.Contains("DamageShow {\"On/Off\":false}", AppMetrica.Events);
            Assert.Empty(Host.Exceptions);

            // Rerunning the battle over the same saves checks that both choices are applied when
            // the scene starts, before any pause.
            Run(saves, "Battle");
            Assert.False(HashScoreText.Instance.enabled);
            Host.Press("ButtonPause");
            Assert.Same(Off, Icon("Damage"));
            Assert.Same(Off, Icon("Shadow"));
            Assert.Equal(LightShadows.None, Object.FindObjectOfType<Light>().shadows);
        }
    }
}
