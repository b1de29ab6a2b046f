/*
 * Drives the achievements screen end to end through the test host. Start resets the world with a
 * builder that fills the level-choice scene with an Achievements button and the Achievement scene
 * with the gallery from GalleryScene, then presses that button. The first test unlocks an
 * achievement by sharing and checks the modal, header, badge and analytics event, then reuses the
 * save folder to see the count kept. The second edits a save, stores an older version string and
 * checks which achievements the restart has opened.
 */
using System.Linq;
using UI.Achievement;
using UI.Buttons;
using UI.Modal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class Achievements
    {
        /// <summary>The achievement modal body: the title and description Texts, then the icon.</summary>
        private static GameObject Body()
        {
            // Body is called once per holder, so the listener and the item prefab each get their
            // own body prefab rather than sharing one object.
            GameObject body = Scenes.AddPrefab("BodyAchievement", null, typeof(BodyAchievement));
            Scenes.AddPrefab("Title", body.transform, typeof(Text));
            Scenes.AddPrefab("Description", body.transform, typeof(Text));
            Scenes.AddPrefab("Icon", body.transform, typeof(Image));
            return body;
        }

        /// <summary>The gallery: header, rows of items (background, icon, count in a badge), listener, back, share.</summary>
        private static void GalleryScene()
        {
            Scenes.Loader();
            GameObject canvas = Scenes.Add("Canvas", null, typeof(AchievementController));
            Scenes.ModalDialogService(canvas.transform);
            // The listener gets its body prefab through the private field _bodyAchievementPrefab,
            // which Host.Set fills by name.
            Host.Set(Scenes.Add("Listener", canvas.transform, typeof(AchievementListener)).GetComponent<AchievementListener>(), "_bodyAchievementPrefab", Body());
            Scenes.Add("Header", canvas.transform, typeof(Text), typeof(AchievementHeader));
            var gallery = Scenes.Add("Gallery", canvas.transform, typeof(ScrollRect), typeof(AllAchievementController)).GetComponent<AllAchievementController>();
            // The item prefab's child order matters to the test: its own Image comes first, so
            // GetComponentsInChildren<Image>()[1] is the Icon, and the only Text sits under Badge.
            GameObject item = Scenes.AddPrefab("Item", null, typeof(Image), typeof(Button), typeof(AchievementItem));
            Scenes.AddPrefab("Icon", item.transform, typeof(Image));
            Scenes.AddPrefab("Count", Scenes.AddPrefab("Badge", item.transform, typeof(Image)).transform, typeof(Text));
            Host.Set(item.GetComponent<AchievementItem>(), "_bodyAchievementPrefab", Body());
            Host.Set(gallery, "_rowPrefab", Scenes.AddPrefab("Row", null));
            Host.Set(gallery, "_itemPrefab", item);
            Host.Set(gallery, "_content", Scenes.Add("Content", gallery.transform));
            Scenes.Add("Back", canvas.transform, typeof(Button), typeof(ButtonBack));
            Scenes.Add("Share", canvas.transform, typeof(Button), typeof(ButtonShared));
        }

        private static void Start(string saves)
        {
            // The callback builds each scene by name as it loads; every name other than
            // Achievement, here ChoiseLevel, gets the loader and the Achievements button.
            World.Reset(saves, name =>
            {
                if (name == "Achievement")
                {
                    GalleryScene();
                }
                else
                {
                    Scenes.Loader();
                    Scenes.Add("Achievements", null, typeof(Button), typeof(AchievementButton));
                }
            });
            // Registered before any scene loads; the modal assertions later read this sprite's
            // name back as shared.
            Host.Register("Sprites/Achievement/shared", new Sprite());
            Host.Load("ChoiseLevel");
            Host.Step();
            Assert.True(Host.Press("Achievements"));
            // Two steps let the scene switch finish and the gallery fill before the callers start
            // asserting.
            Host.Step(2);
        }

        private static AchievementItem Item(int id)
        {
            // Single throws unless exactly one item carries the id, so a duplicated or missing
            // item fails here.
            return Object.FindObjectsOfType<AchievementItem>().Single(item => item.GetAchievementId() == id);
        }

        [Fact]
        public void AnUnlockShowsItsModalAndTheGalleryCountsItAcrossRuns()
        {
            string saves = World.NewSaveFolder();
            Start(saves);
            Assert.Equal("Achievement", SceneManager.GetActiveScene().name);
            Transform content = GameObject.Find("Content").transform;
            // Ten rows, nine full rows of three and one item in the last: 9 × 3 + 1 = 28, the
            // total shown in the header.
            Assert.Equal(new[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 1 }, content.Cast<Transform>().Select(row => row.childCount));
            Assert.Equal("Achievements 0/28", GameObject.Find("Header").GetComponent<Text>().text);
            // A locked item shows a gray icon and has no count Text at all.
            Assert.Equal(Color.gray, Item(5).GetComponentsInChildren<Image>()[1].color);
            Assert.Null(Item(5).GetComponentInChildren<Text>());
            Assert.Equal(Vector2.one, GameObject.Find("Gallery").GetComponent<ScrollRect>().normalizedPosition);

            // The flag under ButtonSurprise.FITST_SHARED is set before pressing Share; the
            // assertions after the press expect achievement 5, titled Friends, to open.
            PlayerPrefs.SetInt(ButtonSurprise.FITST_SHARED, 1);
            Assert.True(Host.Press("Share"));
            var modal = Object.FindObjectOfType<ModalController>();
            Assert.Equal("Achievement", modal.GetComponentInChildren<Text>().text);
            var body = modal.GetComponentInChildren<BodyAchievement>();
            Assert.Equal(new[] { "Friends", "Share the game." }, body.GetComponentsInChildren<Text>().Select(t => t.text));
            Assert.Equal("shared", body.GetComponentInChildren<Image>().sprite.name);
            // The analytics event carries a JSON map from achievement id to its count.
            Assert.Contains("OpenAtchievements {\"5\":1}", AppMetrica.Events);
            Host.Step();
            // After a step the gallery is refreshed in place: still ten rows, while the header and
            // badge show the new count.
            Assert.Equal(10, content.childCount);
            Assert.Equal("Achievements 1/28", GameObject.Find("Header").GetComponent<Text>().text);
            Assert.Equal("1", Item(5).GetComponentInChildren<Text>().text);

            // Closing the modal deactivates it, and pressing the unlocked item brings the same
            // modal object back.
            Host.Press(modal.GetComponentInChildren<Button>());
            Assert.False(modal.gameObject.activeSelf);
            Assert.True(Host.Press(Item(5).GetComponent<Button>()));
            Assert.True(modal.gameObject.activeSelf);
            Assert.True(Host.Press("Back"));
            Host.Step();
            Assert.Equal("ChoiseLevel", SceneManager.GetActiveScene().name);
            Assert.Empty(Host.Exceptions);

            // A second run over the same save folder starts from what the first wrote, so the
            // header still reads 1/28.
            Start(saves);
            Assert.Equal("Achievements 1/28", GameObject.Find("Header").GetComponent<Text>().text);
        }

        [Fact]
        public void AnUpdateOpensWhatTheSaveHasEarnedOnlyOnce()
        {
            string saves = World.NewSaveFolder();
            World.Start(saves);
            var save = GameData.Instance.playerAchievement;
            save.openUnits[0].level = 20;
            save.openUnits[1].level = 20;
            save.currentGroupLevel = 2;
            GameAds.Instance.DisableAds();
            GameData.Instance.SetStatusGame(1);
            GameAchievement.Instance.OpenedAchievements(new AchievementToCount(10));
            Host.Quit();
            PlayerPrefs.SetString(Update.VersionController.VERSION_GAME, "1.4.3.3");

            World.Start(saves);
            // The last button of the modal shown at start dismisses it.
            Assert.True(Host.Press(Object.FindObjectOfType<ModalController>().GetComponentsInChildren<Button>().Last()));
            // Counts are read for ids 14, 15, 16, 10, 11 and 12 in that order: 14 reaches 2, the
            // next four reach 1, and 12 stays 0.
            Assert.Equal(new[] { 2, 1, 1, 1, 1, 0 }, new[] { 14, 15, 16, 10, 11, 12 }.Select(GameAchievement.Instance.GetCountAchievementById));
            Assert.Empty(Host.Exceptions);
        }
    }
}
