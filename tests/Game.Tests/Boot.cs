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
            PlayerPrefs.SetString(GameData.MY_GAME, "{\"Coin\":500,\"openUnits\":[{\"idUnit\":1");
            World.Start(saves);
            Assert.Single(AppMetrica.Errors);
            Assert.Equal(300, GameData.Instance.playerAchievement.Coin);
            Assert.Equal(new[] { 1, 4 }, System.Array.ConvertAll(GameData.Instance.playerAchievement.openUnits, u => u.idUnit));
        }
    }
}
