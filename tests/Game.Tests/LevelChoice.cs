/*
 * Walks through the level choice scene. A newly opened unit stored between scenes produces one
 * modal, and dismissing it clears the stored unit. Level buttons open up to the saved progress,
 * and the arrows page between four groups with a fade. A level click stores that level and opens
 * troop choice. Page wraps one arrow press and waits for the fade to end.
 */
using System.Linq;
using Store;
using UI.Modal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LevelChoice
    {
        [Fact]
        public void LevelsOpenToProgressArrowsPageGroupsAndALevelOpensTroopChoice()
        {
            MenuScenes.Start(World.NewSaveFolder(), "ChoiseLevel");
            var save = GameData.Instance.playerAchievement;
            // Group 1 makes Desert (background index 1) the opening group, and number 3 leaves
            // Level1 to Level4 playable. Numbers are zero-based, as the (0, 6) stored for Level7
            // below shows.
            save.currentGroupLevel = 1;
            save.currentNumberLevel = 3;
            // A unit stored here is announced by a modal on the next ChoiseLevel load.
            StorageBetweenScenes.WriteStoreOpenLevelUnit(new LevelUnit { idUnit = 2, level = 3 });
            SceneManager.LoadScene("ChoiseLevel");
            Host.Step(2);

            var modal = Object.FindObjectOfType<ModalController>();
            Assert.Equal("New unit: Spearman", modal.GetComponentInChildren<Text>().text);
            Assert.Equal(GameLabel.Instance.UnitDescriptions[2].description, modal.GetComponentInChildren<ModalBody>().GetComponentInChildren<Text>().text);
            Assert.True(Host.Press(modal.GetComponentsInChildren<Button>().Last()));
            Assert.False(modal.gameObject.activeSelf);
            // Dismissing the modal clears the stored unit, so the reload at the end shows no
            // modal.
            Assert.Null(StorageBetweenScenes.ReadStoreOpenLevelUnit());

            Assert.Equal("Desert", MenuScenes.Get<Text>("TitleLevel").text);
            Assert.Equal("Desert", MenuScenes.Get<Image>("Banner").sprite.name);
            Assert.True(MenuScenes.Get<Button>("Level4").interactable);
            Assert.False(MenuScenes.Get<Button>("Level5").interactable);
            // Child 1 of a level button is its Text, since Icon is child 0. On a locked level that
            // Text is inactive.
            Assert.False(GameObject.Find("Level5").transform.GetChild(1).gameObject.activeSelf);

            Page("RightButton");
            Assert.Equal("Mountains", MenuScenes.Get<Text>("TitleLevel").text);
            // A group past the current one is locked from its first level.
            Assert.False(MenuScenes.Get<Button>("Level1").interactable);
            Page("LeftButton");
            Page("LeftButton");
            Assert.Equal("Meadows", MenuScenes.Get<Text>("TitleLevel").text);
            // An earlier group is fully open, down to Level9 at full alpha.
            Assert.Equal(1f, MenuScenes.Get<Image>("Level9").color.a);
            Assert.True(MenuScenes.Get<Button>("Level9").interactable);
            // On the first group the left arrow is disabled.
            Assert.False(MenuScenes.Get<Button>("LeftButton").interactable);

            Assert.True(Host.Press("Level7"));
            Host.Step();
            Assert.Equal("ChoiseTroops", SceneManager.GetActiveScene().name);
            InfoLevel level = StorageBetweenScenes.ReadStoreInfoLevel();
            Assert.Equal((0, 6), (level.group, level.id));
            Assert.Equal("Meadows", ChoiseTroops.ChoiseTroopManager.Background.name);

            SceneManager.LoadScene("ChoiseLevel");
            Host.Step(2);
            // After coming back, the panel still shows Meadows, the group last viewed, rather than
            // the progress group Desert.
            Assert.Null(Object.FindObjectOfType<ModalController>());
            Assert.Equal("Meadows", MenuScenes.Get<Text>("TitleLevel").text);
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>Presses an arrow: both arrows hide while the group fades out and in again.</summary>
        private static void Page(string arrow)
        {
            // GameObject.Find sees only active objects. A null RightButton therefore means the
            // arrows are hidden during the fade, and RunUntil waits for LeftButton to be active
            // again.
            Assert.True(Host.Press(arrow));
            Assert.Null(GameObject.Find("RightButton"));
            Assert.True(Host.RunUntil(() => GameObject.Find("LeftButton") != null));
        }
    }
}
