/*
 * Checks the hero information scene for a level 5 swordsman: header, stat panels, counter units
 * and the animated dummy. It then clicks a counter, which swaps the unit shown, and presses Back.
 * The scene is opened by setting InformationOfHeroManager's static CurrentLevelUnit and PrevScene
 * before loading it. Back is expected to return to PrevScene.
 */
using System.Linq;
using InformationOfHero;
using InformationOfHero.Panel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HeroInformation
    {
        [Fact]
        public void TheHeroIsShownAgainstTheBestUnitAndACounterClickShowsThatUnit()
        {
            string saves = World.NewSaveFolder();
            // The run opens at AllUnits, which MenuScenes builds with its loader only, so it
            // serves purely as the scene to return to.
            MenuScenes.Start(saves, "AllUnits");
            InformationOfHeroManager.CurrentLevelUnit = new LevelUnit { idUnit = 1, level = 5 };
            InformationOfHeroManager.PrevScene = "AllUnits";
            SceneManager.LoadScene("InformationOfHero");
            Host.Step(2);

            Text[] header = GameObject.Find("Header").GetComponentsInChildren<Text>();
            Assert.Equal(new[] { "Swordsman", "Level 5" }, header.Select(t => t.text));
            Assert.Equal("Swordsman", MenuScenes.Get<Image>("Icon").sprite.name);
            Assert.Equal("Stats", MenuScenes.Get<Text>("Characters").text);
            Assert.Equal(new[] { "Attack", "12" }, GameObject.Find("Attack").GetComponentsInChildren<Text>().Select(t => t.text));
            // Bar sizes are compared to fixed ratios to four decimals. Wait's bar is 0.8 while its
            // text reads 1.00, so a bar is not simply its printed value.
            Assert.Equal(12f / 58f, GameObject.Find("Attack").GetComponentInChildren<Scrollbar>().size, 4);
            Assert.Equal("1.00", GameObject.Find("Wait").GetComponentsInChildren<Text>()[1].text);
            Assert.Equal(0.8f, GameObject.Find("Wait").GetComponentInChildren<Scrollbar>().size, 4);
            Assert.Equal("2.20", GameObject.Find("TimeCreate").GetComponentsInChildren<Text>()[1].text);
            Assert.Equal(2.0f / 2.2f, GameObject.Find("TimeCreate").GetComponentInChildren<Scrollbar>().size, 4);
            Assert.Equal("Melee", GameObject.Find("Type").GetComponentsInChildren<Text>()[1].text);
            Assert.Equal(GameLabel.Instance.UnitDescriptions[1].description, GameObject.Find("Description").GetComponentsInChildren<Text>()[1].text);
            PanelUnit[] counters = GameObject.Find("Units").GetComponentsInChildren<PanelUnit>();
            // Counters are identified by their Image sprite names, in the order PanelUnits lays
            // them out.
            Assert.Equal(new[] { "Axeman", "Archer", "Bomber" }, counters.Select(c => c.GetComponent<Image>().sprite.name));

            var dummy = MenuScenes.Get<Animator>("Dummy");
            Assert.Equal("Swordsman", dummy.runtimeAnimatorController.name);
            // Once 1.1 s has passed, the dummy's Combat flag must be set.
            Host.Run(1.1f);
            Assert.True(dummy.GetBool("Combat"));

            // Clicking the first counter shows Axeman but keeps level 5. It also rebuilds the
            // counter list for Axeman and swaps the dummy's animator.
            Assert.True(Host.Press(counters[0].GetComponent<Button>()));
            Assert.Equal(new[] { "Axeman", "Level 5" }, header.Select(t => t.text));
            Assert.Equal("Axeman", GameObject.Find("Header").GetComponent<PanelHeader>().GetInformation().InitInfoPersonCharacter.name);
            Assert.Equal(new[] { "Spearman", "Javelineer", "Bomber" }, GameObject.Find("Units").GetComponentsInChildren<PanelUnit>().Select(c => c.GetComponent<Image>().sprite.name));
            Assert.Equal("Axeman", dummy.runtimeAnimatorController.name);
            // Two ShowInfoSecond events are expected by now: one before the click and one after
            // it.
            Assert.Equal(2, AppMetrica.Events.Count(e => e.Contains("ShowInfoSecond")));

            Assert.True(Host.Press("Back"));
            Host.Step();
            Assert.Equal("AllUnits", SceneManager.GetActiveScene().name);
            Assert.Empty(Host.Exceptions);
        }
    }
}
