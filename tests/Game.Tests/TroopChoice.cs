/*
 * Plays one troop-choice session from a fresh save and checks each screen against the saved data.
 * Level 1 is opened from the level-choice scene, and its enemy cards, three empty player slots and
 * disabled play button are checked. Each slot is then filled by a round trip through the roster
 * scene, with AllUnitsManager.pairPositionIdUnit carrying the slot index out and the chosen unit
 * id back. The test then plays to the map and reads the stored units, then goes back and finds
 * that store empty.
 */
using System.Linq;
using ChoiseTroops;
using Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TroopChoice
    {
        [Fact]
        public void SlotsAreFilledFromTheRosterAndPlayTakesTheUnitsToTheMap()
        {
            MenuScenes.Start(World.NewSaveFolder(), "ChoiseLevel");
            // Unit 7 is given the value 2, which later shows on the third slot, the one holding
            // pick 7.
            GameData.Instance.AddUnit(7, 2);
            Assert.True(Host.Press("Level1"));
            Host.Step(2);

            Assert.Equal("Enemy", MenuScenes.Get<Text>("Title").text);
            CardUnit[] enemies = GameObject.Find("EnemyCards").GetComponentsInChildren<CardUnit>();
            Assert.Equal(new[] { "Swordsman", "Archer" }, enemies.Select(c => c.GetComponent<Image>().sprite.name));
            // The second enemy card, the Archer, shows "1".
            Assert.Equal("1", enemies[1].GetComponentInChildren<Text>().text);
            SpecialtyCardUnit[] slots = GameObject.Find("PlayerCards").GetComponentsInChildren<SpecialtyCardUnit>();
            Assert.Equal(3, slots.Length);
            // An empty slot's second text reads "Pick".
            Assert.All(slots, s => Assert.Equal("Pick", s.GetComponentsInChildren<Text>()[1].text));
            // Play stays disabled while every slot is empty.
            Assert.False(MenuScenes.Get<Button>("GameButton").interactable);

            string tip = MenuScenes.Get<Text>("TipText").text;
            Assert.Contains(tip, GameLabel.Instance.Tips);
            // Up to 20 presses are allowed because a press may show the same tip again; Any stops
            // at the first change.
            Assert.True(Enumerable.Range(0, 20).Any(i => Host.Press("NextTip") && MenuScenes.Get<Text>("TipText").text != tip));
            Assert.Contains("RefreshTip", string.Join(";", AppMetrica.Events));

            int[] picks = { 4, 1, 7 };
            // The last slot first, while the others are empty too.
            for (int slot = 2; slot >= 0; slot--)
            {
                // The slots are found again on each pass because reloading the scene replaces
                // them.
                Assert.True(Host.Press(GameObject.Find("PlayerCards").GetComponentsInChildren<SpecialtyCardUnit>()[slot].GetComponent<Button>()));
                Host.Step();
                Assert.Equal("AllUnits", SceneManager.GetActiveScene().name);
                // The key is the index of the slot being filled.
                Assert.Equal(slot, AllUnit.AllUnitsManager.pairPositionIdUnit.Key);
                // The roster's pick and its return to troop choice.
                AllUnit.AllUnitsManager.pairPositionIdUnit.Value = picks[slot];
                SceneManager.LoadScene("ChoiseTroops");
                Host.Step(2);
            }
            // Filling the slots from the last one still leaves the ids in slot order.
            Assert.Equal(picks, GameData.Instance.playerAchievement.attachedIdUnits);
            slots = GameObject.Find("PlayerCards").GetComponentsInChildren<SpecialtyCardUnit>();
            Assert.Equal(new[] { "Archer", "Swordsman", "Bomber" }, slots.Select(s => s.GetComponent<Image>().sprite.name));
            Assert.Equal("2", slots[2].GetComponentInChildren<Text>().text);

            Assert.True(Host.Press("GameButton"));
            Host.Step();
            Assert.Equal("Map1", SceneManager.GetActiveScene().name);
            // The map receives the units in the same slot order.
            Assert.Equal(picks, StorageBetweenScenes.ReadStoreLevelUnits().Select(u => u.idUnit));
            Assert.Equal("0_0", StorageBetweenScenes.ReadStoreInfoLevel().GetGroupLevel());

            SceneManager.LoadScene("ChoiseTroops");
            Host.Step(2);
            Assert.True(Host.Press("Back"));
            Host.Step();
            Assert.Equal("ChoiseLevel", SceneManager.GetActiveScene().name);
            // Going back clears the stored level units, so reading them throws.
            Assert.Throws<EmptyStoreException>(() => StorageBetweenScenes.ReadStoreLevelUnits());
            Assert.Empty(Host.Exceptions);
        }
    }
}
