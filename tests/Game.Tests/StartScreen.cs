/*
 * Starts the game over a save and a stored version and checks the start screen, the version
 * dialog, the save migrations and where Play leads. Start writes the version, save and game count
 * into PlayerPrefs, starts the World, then swaps in a scene builder. That builder records each
 * later scene name and builds only a loader. PressOk presses the modal's last button and steps a
 * frame. The migration results are read from GameData afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Modal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using VersionController = Update.VersionController;

namespace Game.Tests
{
    public class StartScreen
    {
        /// <summary>
        /// Left unterminated: each test appends the remaining fields and the closing brace.
        /// </summary>
        private const string OldSave = "{\"Coin\":1200,\"openUnits\":[{\"idUnit\":1,\"level\":3},{\"idUnit\":4,\"level\":2}]," +
                                       "\"attachedIdUnits\":[1,4],\"currentGroupLevel\":0,\"currentNumberLevel\":5";

        /// <summary>Starts the game over a save of the given version; later scenes get only a loader.</summary>
        private static List<string> Start(string version, string save, int countGames)
        {
            string saves = World.NewSaveFolder();
            Host.Reset(saves);
            // A null version stores nothing, which gives the first start an empty save.
            if (version != null)
            {
                PlayerPrefs.SetString(VersionController.VERSION_GAME, version);
                PlayerPrefs.SetString(GameData.MY_GAME, save);
                PlayerPrefs.SetInt(GameData.COUNT_GAMES, countGames - 1);
            }
            World.Start(saves);
            var loaded = new List<string>();
            // Set after World.Start, so the start scene is built normally and only scenes loaded
            // later are recorded.
            Host.SceneBuilder = name =>
            {
                loaded.Add(name);
                Scenes.Loader();
            };
            return loaded;
        }

        private static ModalController Modal()
        {
            return Object.FindObjectOfType<ModalController>();
        }

        private static void PressOk()
        {
            // The last Button under the modal is taken as its OK button.
            Assert.True(Host.Press(Modal().GetComponentsInChildren<Button>().Last()));
            Host.Step();
        }

        [Fact]
        public void AnOldSaveIsMigratedByTheVersionModalAndPlayLoadsTheWheel()
        {
            List<string> loaded = Start("1.4", OldSave + ",\"speeds\":[{\"Key\":2.0,\"Value\":7}]}", 3);

            Assert.Equal("Battle", GameObject.Find("Title").GetComponent<Text>().text);
            Assert.Equal("Play", GameObject.Find("ButtonGame").GetComponentInChildren<Text>().text);
            Assert.Null(GameObject.Find("Progress"));
            Assert.Equal("New version", Modal().GetComponentInChildren<Text>().text);
            Assert.Equal("The game has been updated. Thank you for playing!", Modal().GetComponentInChildren<ModalBody>().GetComponentInChildren<Text>().text);

            // Twenty seconds pass before OK, so the migration is expected to wait for the press.
            Host.Run(20);
            PressOk();
            Assert.Null(Modal());
            Assert.Equal("1.4.3.4", PlayerPrefs.GetString(VersionController.VERSION_GAME));
            var save = GameData.Instance.playerAchievement;
            Assert.Equal(1200, save.Coin);
            Assert.Equal(7, save.speed_x2);
            Assert.Equal("0_5", save.GetGroupLevel());
            Assert.Equal(new[] { 1, 4 }, save.attachedIdUnits);
            Assert.Equal("ReadInfoVersion {\"StatusGame\":\"UpgradeGame\",\"Time\":\"15 - 30 секунд\"}", AppMetrica.Events.Last());

            Assert.True(Host.Press("ButtonGame"));
            Assert.Null(GameObject.Find("ButtonGame"));
            Assert.True(GameObject.Find("Box").GetComponent<Animator>().GetBool("Box"));
            Assert.Equal("Loading...", GameObject.Find("Progress").GetComponentInChildren<Text>().text);
            // Play hides its button, starts the Box animation and shows loading progress until the
            // scene changes.
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name != "Start"));
            // The migrated returning player goes through the loader to the fortune wheel.
            Assert.Equal(new[] { "LoaderScenes", "RouletteFortune" }, loaded);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AFirstStartShowsTheWelcomeAndPlayGoesToLevelChoice()
        {
            // No stored version means a new game: a welcome dialog instead of release notes, and
            // Play leads to level choice.
            List<string> loaded = Start(null, null, 0);
            Assert.Equal("Welcome!", Modal().GetComponentInChildren<Text>().text);
            PressOk();
            Assert.Equal("ReadInfoVersion {\"StatusGame\":\"NewGame\",\"Time\":\"0 - 5 секунд\"}", AppMetrica.Events.Last());

            Host.Press("ButtonGame");
            Host.RunUntil(() => SceneManager.GetActiveScene().name != "Start");
            Assert.Equal(new[] { "LoaderScenes", "ChoiseLevel" }, loaded);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AReturningPlayerWhoseWheelIsBlockedGoesToLevelChoice()
        {
            List<string> loaded = Start("1.4.3.4", OldSave + "}", 2);
            // Recording the wheel's last run as now blocks the wheel, so Play goes to level choice
            // instead; no dialog appears for the current version.
            PlayerPrefs.SetString(GameData.TIME_ROULETTE_LAST_RUN, System.DateTime.Now.Ticks.ToString());
            Assert.Null(Modal());

            Host.Press("ButtonGame");
            Host.RunUntil(() => SceneManager.GetActiveScene().name != "Start");
            Assert.Equal(new[] { "LoaderScenes", "ChoiseLevel" }, loaded);
        }

        /// <summary>Each stored version takes its own migration when the notes' OK is pressed.</summary>
        [Theory]
        [InlineData("1.3.1", ",\"speeds\":[{\"Key\":2.0,\"Value\":7}]}", 300, 10, "0_0")]
        [InlineData("1.4", ",\"speeds\":[{\"Key\":1.5,\"Value\":1},{\"Key\":2.0,\"Value\":7}]}", 1200, -1, "0_5")]
        [InlineData("1.4", "}", 1200, 10, "0_5")]
        [InlineData("1.4.2", ",\"speeds\":[{\"Key\":20,\"Value\":4}]}", 1200, 4, "0_5")]
        [InlineData("1.4.2.1", "}", 1200, 10, "0_5")]
        [InlineData("1.4.3.3", ",\"speed_x2\":3}", 1200, 3, "0_5")]
        public void EachOldVersionIsMigratedByItsRelease(string version, string saveEnd, int coins, int speed, string level)
        {
            Start(version, OldSave + saveEnd, 2);
            LocalNotification.Cancelled.Clear();
            PressOk();
            var save = GameData.Instance.playerAchievement;
            Assert.Equal(coins, save.Coin);
            Assert.Equal(speed, save.speed_x2);
            Assert.Equal(level, save.GetGroupLevel());
            // From 1.3.1 the test expects 300 coins and level 0_0 rather than the saved 1200 and
            // 0_5; a Key 1.5 entry gives speed -1, and no speeds gives 10.
            Assert.Equal(version == "1.4.3.3" ? new[] { 1 } : new int[0], LocalNotification.Cancelled);
            Assert.Equal("1.4.3.4", PlayerPrefs.GetString(VersionController.VERSION_GAME));
            Assert.Empty(Host.Exceptions);
        }
    }
}
