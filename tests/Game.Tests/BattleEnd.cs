/*
 * Covers the three ways a battle ends: a win, a loss and leaving through the pause menu. Each test
 * plays a level through Battle.Fight or BattleScenes.Play and reads the final panel through the
 * Text helper. It then presses the panel's buttons and, after one Host.Step for the scene change,
 * checks the save, the scene data and the analytics events left behind. The win path checks that
 * doubling by video pays twice the coins and moves the exit button into the freed slot.
 */
using System.Linq;
using Battle;
using Battle.Manager;
using UI.Achievement;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    public class BattleEnd
    {
        /// <summary>
        /// Returns the text of the index-th Text component under the named object; index 1 reads
        /// the second label, such as Total under Header.
        /// </summary>
        private static string Text(string name, int index = 0)
        {
            return GameObject.Find(name).GetComponentsInChildren<Text>()[index].text;
        }

        [Fact]
        public void AWinShowsTheResultDoublesTheCoinsByVideoAndExitPaysMovesOnAndUnlocksTheBoss()
        {
            UnitManager units = Battle.Fight();
            Button bar = Object.FindObjectsOfType<ProgressBar>()[0].GetComponent<Button>();
            // Ten presses on the first bar; the presses after the first land on a bar that is
            // already selected.
            for (int i = 0; i < 10; i++)
            {
                Host.Press(bar);
            }
            Assert.True(Host.RunUntil(units.IsBattleEnd, 30 * 60));
            // Coins are read before the double, so the later asserts can compare against twice
            // this value.
            int coins = Object.FindObjectOfType<CoinController>().GetValue();
            int killed = units.GetStatisticBattle().DeadUnitsEnemy();

            Assert.Equal("Victory", Text("Header"));
            Assert.Equal(new Color(0.05f, 0.83f, 0.41f), GameObject.Find("Header").GetComponentInChildren<Text>().color);
            Assert.Equal("Total", Text("Header", 1));
            Assert.Equal("Enemies killed\nUnits lost\nBattle time", Text("Statistic"));
            // The time field is hours:minutes:seconds, so the pattern also requires the battle to
            // end in under a minute with no player units lost.
            Assert.Matches("^" + killed + "\n0\n0:00:\\d\\d$", Text("Statistic", 1));
            // C0 formats as currency with no decimals.
            Assert.Equal(coins.ToString("C0"), Text("Coin"));
            Assert.Equal("1", Object.FindObjectOfType<AchievementItem>().GetComponentInChildren<Text>().text);
            Assert.True(Camera.main.GetComponent<Blur>().enabled);
            Assert.Null(GameObject.Find("Menu"));
            Assert.Equal(new Vector3(-150, -200), GameObject.Find("ButtonExit").transform.localPosition);

            // Advertisement.Shown counts videos shown; the double must show exactly one.
            int shown = Advertisement.Shown;
            Assert.True(Host.Press("ButtonDouble"));
            Assert.Equal(shown + 1, Advertisement.Shown);
            Assert.Equal((2 * coins).ToString("C0"), Text("Coin"));
            Assert.Null(GameObject.Find("ButtonDouble"));
            Assert.Equal(new Vector3(0, -200), GameObject.Find("ButtonExit").transform.localPosition);
            Assert.Contains(AppMetrica.Events, e => e.StartsWith("ADS "));

            Assert.True(Host.Press("ButtonExit"));
            Host.Step();
            Assert.Equal("ChoiseLevel", SceneManager.GetActiveScene().name);
            // The save is the JSON under GameData.MY_GAME. Exiting must have written it: 300
            // starting coins plus the doubled reward, the next level 0_6, and unit 5 opened at
            // level 2.
            Rentemex.PlayerAchievement save = Newtonsoft.Json.JsonConvert.DeserializeObject<Rentemex.PlayerAchievement>(PlayerPrefs.GetString(GameData.MY_GAME));
            Assert.Equal(300 + 2 * coins, save.Coin);
            Assert.Equal("0_6", save.GetGroupLevel());
            Assert.Contains(save.openUnits, u => u.idUnit == 5 && u.level == 2);
            // The scene store now holds the newly opened unit for the level chooser, while the
            // level info has been read and cleared, so reading it again throws.
            Assert.Equal(5, Store.StorageBetweenScenes.ReadStoreOpenLevelUnit().idUnit);
            Assert.Throws<Store.EmptyStoreException>(() => Store.StorageBetweenScenes.ReadStoreInfoLevel());
            Assert.Equal(1, GameAchievement.Instance.GetCountAchievementById(1));
            Assert.Contains(AppMetrica.Events, e => e.StartsWith("Win 0_5 "));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ALossShowsDefeatPaysNothingAndKeepsTheLevel()
        {
            World.Start(World.NewSaveFolder());
            PlayerPrefs.SetInt(UI.Menu.Banner.BannerTutorialController.TUTORIAL_BANNER, 1);
            // Only unit 4 at level 1 is allowed, and no bar is pressed, so the player loses level
            // 0_0.
            BattleScenes.Play(0, 0, BattleScenes.Unit(4, 1));
            UnitManager units = Object.FindObjectOfType<UnitManager>();
            Assert.True(Host.RunUntil(units.IsBattleEnd, 30 * 60));

            Assert.False(units.IsWinner());
            Assert.Equal("Defeat", Text("Header"));
            Assert.Equal(Color.red, GameObject.Find("Header").GetComponentInChildren<Text>().color);
            // A loss pays zero and shows neither the double button nor the achievements row.
            Assert.Equal(0.ToString("C0"), Text("Coin"));
            Assert.Null(GameObject.Find("ButtonDouble"));
            Assert.Null(GameObject.Find("Achievements"));
            Assert.True(Host.Press("ButtonExit"));
            Host.Step();
            Assert.Equal("ChoiseLevel", SceneManager.GetActiveScene().name);
            Assert.Equal(300, GameData.Instance.playerAchievement.Coin);
            Assert.Equal("0_0", GameData.Instance.playerAchievement.GetGroupLevel());
            Assert.Equal(new[] { 1, 4 }, GameData.Instance.playerAchievement.openUnits.Select(u => u.idUnit));
            Assert.Contains(AppMetrica.Events, e => e.StartsWith("Lose 0_0 "));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void BackFromTheBattleReturnsToChoiseTroops()
        {
            Battle.Fight();
            // Three seconds into the battle, exiting through the pause menu must return to troop
            // choice with timeScale back at 1 and the coins unchanged.
            Host.Run(3);
            Assert.True(Host.Press("ButtonPause"));
            Assert.True(Host.Press("ButtonExitBattle"));
            Host.Step();
            Assert.Equal("ChoiseTroops", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(300, GameData.Instance.playerAchievement.Coin);
            Assert.Contains(AppMetrica.Events, e => e.StartsWith("Exit 0_5 "));
            Assert.Empty(Host.Exceptions);
        }
    }
}
