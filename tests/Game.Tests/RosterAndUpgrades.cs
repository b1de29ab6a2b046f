/*
 * Covers the roster reached from a troop slot. A card opens the info panel, and Upgrade spends
 * coins and raises the level. A price above the balance opens the coin market instead. Select
 * fills the slot and saves it, while Back leaves the slot as it was. Card picks a card by the
 * position of its unit id in GameData's unit list, so it presumes the roster cards are found in
 * that same order.
 */
using System;
using ChoiseTroops;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.RosterScenes;
using static UnityEngine.Object;

namespace Game.Tests
{
    public class RosterAndUpgrades
    {
        private static void OpenSlot(int slot)
        {
            // Pressing the slot's card needs two frames before the roster scene is active.
            Host.Press(FindObjectsOfType<SpecialtyCardUnit>()[slot].GetComponent<Button>());
            Host.Step(2);
            Assert.Equal("AllUnits", SceneManager.GetActiveScene().name);
        }

        private static Button Card(int idUnit)
        {
            // FindIndex returns -1 for an unknown id, and the array access below then throws.
            int index = Array.FindIndex(GameData.Instance.InitInfoPersonsCharacter, info => info.id == idUnit);
            return FindObjectsOfType<AllUnit.CardUnit>()[index].GetComponent<Button>();
        }

        [Fact]
        public void UpgradeTakesCoinsTooFewOpenTheMoneyBannerAndSelectFillsTheSlot()
        {
            Start(World.NewSaveFolder(), Build);
            LoadTroops(GameData.Instance.InfoLevels[0]);
            OpenSlot(0);

            // A fresh save shows 12 cards with unit 2 locked. Its press is refused and opens no
            // panel until UpdateCard grants it at level 1.
            Assert.Equal(12, FindObjectsOfType<AllUnit.CardUnit>().Length);
            Assert.False(Host.Press(Card(2)));
            Assert.Null(GameObject.Find("InfoPanel"));
            FindObjectOfType<AllUnit.Controller.AllUnitController>().UpdateCard(new LevelUnit { idUnit = 2, level = 1 });
            Assert.True(Card(2).interactable);
            Assert.True(Host.Press(Card(4)));
            Host.Step();
            Assert.Equal("Archer", Caption("InfoPanel"));
            // The chosen card's outline image is switched on.
            Assert.True(Card(4).GetComponent<Image>().enabled);
            // Upgrade's first Text is the price and its second is the word Upgrade.
            Assert.Equal("250", Caption("ButtonUpgrade"));
            Assert.Equal("Upgrade", GameObject.Find("ButtonUpgrade").GetComponentsInChildren<Text>()[1].text);
            Assert.Equal("Select", Caption("ButtonSelect"));

            Assert.True(Host.Press("ButtonUpgrade"));
            Host.Step();
            // 300 - 250 leaves 50 coins. The card then shows level 2 and the next price is 450.
            Assert.Equal(50, GameData.Instance.playerAchievement.Coin);
            Assert.Equal("50", Caption("Coin"));
            Assert.Equal("2", Card(4).GetComponentsInChildren<Text>()[0].text);
            Assert.Equal("450", Caption("ButtonUpgrade"));

            Assert.True(Host.Press("ButtonUpgrade"));
            Host.Step();
            // 450 is more than the 50 held, so the press opens the market modal with its three
            // coin packs and does not upgrade.
            Assert.Equal("Not enough coins", ModalTitle());
            Assert.Equal(3, FindObjectsOfType<Market.UI.LiteCard>().Length);
            Assert.True(PressModalButton("OK"));
            Host.Step();
            Assert.Null(ModalTitle());

            Assert.True(Host.Press("ButtonSelect"));
            Host.Step(2);
            Assert.Equal("ChoiseTroops", SceneManager.GetActiveScene().name);
            // Select returns to troop choice with unit 4 in slot 0.
            Assert.Equal(4, FindObjectsOfType<SpecialtyCardUnit>()[0].LevelUnit.idUnit);
            Assert.Empty(Host.Exceptions);
            Host.Quit();
            // After Quit, the stored JSON shows unit 4 at level 2 and the attached list as just
            // [4].
            Assert.Contains("{\"idUnit\":4,\"level\":2}],\"attachedIdUnits\":[4]", PlayerPrefs.GetString(GameData.MY_GAME));
        }

        [Fact]
        public void LevelTwentyOpensTheMasterAchievementAndBackKeepsTheOldSlot()
        {
            Start(World.NewSaveFolder(), Build);
            // The first open unit, shown as Swordsman, starts at level 19 and attached, with 20000
            // coins for the step to 20.
            GameData.Instance.playerAchievement.openUnits[0].level = 19;
            GameData.Instance.playerAchievement.attachedIdUnits = new[] { 1 };
            GameData.Instance.playerAchievement.Coin = 20000;
            LoadTroops(GameData.Instance.InfoLevels[0]);
            OpenSlot(0);

            Assert.Equal("Swordsman", Caption("InfoPanel"));
            Assert.True(Host.Press("ButtonUpgrade"));
            Host.Step();
            // The step from 19 to 20 costs 11500, leaving 8500. It grants achievement 14 once and
            // disables Upgrade at level 20.
            Assert.Equal(20000 - 11500, GameData.Instance.playerAchievement.Coin);
            Assert.Equal(1, GameAchievement.Instance.GetCountAchievementById(14));
            Assert.False(GameObject.Find("ButtonUpgrade").GetComponent<Button>().interactable);

            Assert.True(Host.Press(Card(4)));
            Host.Step();
            Assert.Equal("Archer", Caption("InfoPanel"));
            // Back after only viewing Archer keeps unit 1 attached and the slot at the new level
            // 20.
            Assert.True(Host.Press("ButtonBack"));
            Host.Step(2);
            Assert.Equal("ChoiseTroops", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { 1 }, GameData.Instance.playerAchievement.attachedIdUnits);
            Assert.Equal(20, FindObjectsOfType<SpecialtyCardUnit>()[0].LevelUnit.level);
            Assert.Empty(Host.Exceptions);
        }
    }
}
