/*
 * Checks game start-up: a fresh game's defaults, reloading a save, recovering from a save that
 * fails to parse, and that duplicate managers placed in a loaded scene are removed without
 * touching the save. World.Start is called twice on one save folder to model a later launch of the
 * game. Host.SceneBuilder injects extra manager copies into a scene before it loads. Test
 * parallelism is disabled for the whole assembly, because every test shares GameData.Instance,
 * PlayerPrefs, the host clock and the analytics lists.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class Boot
    {
        [Fact]
        public void FirstStartMakesANewGameAndALaterStartLoadsTheSave()
        {
            string saves = World.NewSaveFolder();
            World.Start(saves);
            Assert.Equal(300, GameData.Instance.playerAchievement.Coin);
            Assert.Equal(new[] { 1, 4 }, System.Array.ConvertAll(GameData.Instance.playerAchievement.openUnits, u => u.idUnit));
            Assert.Equal(10, GameData.Instance.playerAchievement.speed_x2);
            // The 50 coins must survive the restart on the same folder, giving 350.
            GameData.Instance.playerAchievement.AddCoin(50);

            World.Start(saves);
            Assert.Equal(350, GameData.Instance.playerAchievement.Coin);
            Assert.Equal(1, GameData.Instance.GetCountGames());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ASaveThatCannotBeReadIsReportedToAnalyticsAndStartsANewGame()
        {
            string saves = World.NewSaveFolder();
            World.Start(saves);
            Host.Quit();
            // The JSON is cut off mid-object, so loading fails. Start must log exactly one
            // analytics error and fall back to the default 300 coins with units 1 and 4.
            PlayerPrefs.SetString(GameData.MY_GAME, "{\"Coin\":500,\"openUnits\":[{\"idUnit\":1");
            World.Start(saves);
            Assert.Single(AppMetrica.Errors);
            Assert.Equal(300, GameData.Instance.playerAchievement.Coin);
            Assert.Equal(new[] { 1, 4 }, System.Array.ConvertAll(GameData.Instance.playerAchievement.openUnits, u => u.idUnit));
        }

        [Fact]
        public void ManagersPlacedAgainInALoadedSceneAreDestroyedAndLeaveTheSaveAsItIs()
        {
            string saves = World.NewSaveFolder();
            World.Start(saves);
            // The first share counts toward achievement 5 before the duplicates appear.
            Messenger.Broadcast(GameAchievement.SHARED_GAME);
            GameData.Instance.playerAchievement.AddCoin(50);
            GameData.Instance.SaveMyGame();
            var managers = new[] { typeof(GameData), typeof(GameMusic), typeof(GameSound), typeof(GameAds), typeof(GameLabel), typeof(GameInApp), typeof(GameAchievement) };
            // Every scene load now places one more copy of each manager. After loading, exactly
            // one instance of each type must remain, and the copies must not reset the save or the
            // game count.
            Host.SceneBuilder = name => System.Array.ForEach(managers, type => Scenes.Add(type.Name, null, type));
            Host.Load("Map");
            Host.Step(2);
            Assert.All(managers, type => Assert.Single(Object.FindObjectsOfType<Component>(), c => c.GetType() == type));
            Assert.Equal(0, GameData.Instance.GetCountGames());
            Assert.Contains("\"Coin\":350", PlayerPrefs.GetString(GameData.MY_GAME));
            Messenger.Broadcast(GameAchievement.SHARED_GAME);
            // Two broadcasts count exactly twice, so the surviving managers handle each broadcast
            // once.
            Assert.Equal(2, GameAchievement.Instance.GetCountAchievementById(5));

            World.Start(saves);
            Assert.Equal(2, GameAchievement.Instance.GetCountAchievementById(5));
            Assert.Equal(350, GameData.Instance.playerAchievement.Coin);
        }
    }
}
