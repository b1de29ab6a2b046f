using System;
using System.Linq;
using AllUnit.Controller;
using ChoiseTroops;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RosterAndUpgrades
    {
        private static void Scenes(string name)
        {
            if (name == "ChoiseTroops")
            {
                RosterScenes.Troops();
            }
            else if (name == "AllUnits")
            {
                RosterScenes.AllUnits();
            }
        }

        private static void OpenSlot(int slot)
        {
            Host.Press(UnityEngine.Object.FindObjectsOfType<SpecialtyCardUnit>()[slot].GetComponent<Button>());
            Host.Step(2);
            Assert.Equal("AllUnits", SceneManager.GetActiveScene().name);
        }

        private static Button Card(int idUnit)
        {
            int index = Array.FindIndex(GameData.Instance.InitInfoPersonsCharacter, info => info.id == idUnit);
            return UnityEngine.Object.FindObjectsOfType<AllUnit.CardUnit>()[index].GetComponent<Button>();
        }

        private static string PanelText(string name)
        {
            return GameObject.Find(name).GetComponentInChildren<Text>().text;
        }

        private static string UnitName()
        {
            return PanelText("InfoPanel");
        }

        [Fact]
        public void UpgradeTakesCoinsTooFewOpenTheMoneyBannerAndSelectFillsTheSlot()
        {
            RosterScenes.Start(World.NewSaveFolder(), Scenes);
            RosterScenes.LoadTroops(GameData.Instance.InfoLevels[0]);
            OpenSlot(0);

            Assert.Equal(12, UnityEngine.Object.FindObjectsOfType<AllUnit.CardUnit>().Length);
            Assert.False(Host.Press(Card(2)));
            Assert.Null(GameObject.Find("InfoPanel"));
            Assert.True(Host.Press(Card(4)));
            Host.Step();
            Assert.Equal("Archer", UnitName());
            Assert.Equal("Thrower", GameObject.Find("TypeAttack").GetComponentsInChildren<Text>()[1].text);
            Assert.Equal("250", PanelText("ButtonUpgrade"));
            Assert.Equal("Upgrade", GameObject.Find("ButtonUpgrade").GetComponentsInChildren<Text>()[1].text);
            Assert.Equal("Select", PanelText("ButtonSelect"));

            Assert.True(Host.Press("ButtonUpgrade"));
            Host.Step();
            Assert.Equal(50, GameData.Instance.playerAchievement.Coin);
            Assert.Equal("50", RosterScenes.CoinText());
            Assert.Equal(2, GameData.Instance.playerAchievement.openUnits.First(u => u.idUnit == 4).level);
            Assert.Equal("2", Card(4).GetComponentsInChildren<Text>()[0].text);
            Assert.Equal("450", PanelText("ButtonUpgrade"));

            Assert.True(Host.Press("ButtonUpgrade"));
            Host.Step();
            Assert.Equal(50, GameData.Instance.playerAchievement.Coin);
            Assert.Equal("Not enough coins", RosterScenes.ModalTitle());
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<Market.UI.LiteCard>().Length);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Market.UI.FullCard>());
            Assert.True(RosterScenes.PressModalButton("OK"));
            Host.Step();
            Assert.Null(RosterScenes.ModalTitle());

            Assert.True(Host.Press("ButtonSelect"));
            Host.Step(2);
            Assert.Equal("ChoiseTroops", SceneManager.GetActiveScene().name);
            LevelUnit slot = UnityEngine.Object.FindObjectsOfType<SpecialtyCardUnit>()[0].LevelUnit;
            Assert.Equal(4, slot.idUnit);
            Assert.Equal(2, slot.level);
            Assert.Equal(new[] { 4 }, GameData.Instance.playerAchievement.attachedIdUnits);
            Assert.Empty(Host.Exceptions);
            Host.Quit();
            Assert.Contains("{\"idUnit\":4,\"level\":2}],\"attachedIdUnits\":[4]", PlayerPrefs.GetString(GameData.MY_GAME));
        }

        [Fact]
        public void LevelTwentyOpensTheMasterAchievementAndBackKeepsTheOldSlot()
        {
            RosterScenes.Start(World.NewSaveFolder(), Scenes);
            GameData.Instance.playerAchievement.openUnits[0].level = 19;
            GameData.Instance.playerAchievement.attachedIdUnits = new[] { 1 };
            GameData.Instance.playerAchievement.Coin = 20000;
            RosterScenes.LoadTroops(GameData.Instance.InfoLevels[0]);
            OpenSlot(0);

            Assert.Equal("Swordsman", UnitName());
            Assert.True(Host.Press("ButtonUpgrade"));
            Host.Step();
            Assert.Equal(20000 - 11500, GameData.Instance.playerAchievement.Coin);
            Assert.Equal(1, GameAchievement.Instance.GetCountAchievementById(14));
            Assert.False(GameObject.Find("ButtonUpgrade").GetComponent<Button>().interactable);

            Assert.True(Host.Press(Card(4)));
            Host.Step();
            Assert.Equal("Archer", UnitName());
            Assert.True(Host.Press("ButtonBack"));
            Host.Step(2);
            Assert.Equal("ChoiseTroops", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { 1 }, GameData.Instance.playerAchievement.attachedIdUnits);
            Assert.Equal(20, UnityEngine.Object.FindObjectsOfType<SpecialtyCardUnit>()[0].LevelUnit.level);
            Assert.Empty(Host.Exceptions);
        }
    }
}
