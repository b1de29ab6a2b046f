using System.Linq;
using Battle;
using Battle.Manager;
using Characters.CharacterPerson;
using UI.FinalPanel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class Battle
    {
        /// <summary>
        /// Level 0_5 (Axemen, Archers, Javelineers and a Slinger boss) against a Swordsman and an
        /// Archer at level 20, starting on the Swordsman bar, the Archer bar from 6 s to 12 s.
        /// </summary>
        public static UnitManager Fight(bool tutorialSeen = true)
        {
            World.Start(World.NewSaveFolder());
            PlayerPrefs.SetInt(UI.Menu.Banner.BannerTutorialController.TUTORIAL_BANNER, tutorialSeen ? 1 : 0);
            BattleScenes.Play(0, 5, BattleScenes.Unit(1, 20), BattleScenes.Unit(4, 20));
            return Object.FindObjectOfType<UnitManager>();
        }

        [Fact]
        public void BarsSpawnTheUnitsTheAiCountersAndTakingTheEnemyBaseEndsTheBattle()
        {
            UnitManager units = Fight();
            ProgressBar[] bars = Object.FindObjectsOfType<ProgressBar>();
            PersonCharacter swordsman = units.GetPrefabPlayerUnits()[0].character;
            Assert.Equal(new[] { -100f, 100f }, bars.Select(b => b.transform.parent.localPosition.x));
            Assert.Equal(0.7f, bars[0].GetComponent<Image>().color.a);
            Assert.True(bars[0].IsRun() && !bars[1].IsRun());
            Assert.False(bars[0].GetComponentInChildren<Text>().enabled);
            Material playerBase = GameObject.Find("Target1").GetComponentInChildren<MeshRenderer>().material;
            Assert.Equal(swordsman.color, playerBase.color);

            Host.Run(swordsman.timeCreate + 0.1f);
            Assert.Equal("1", bars[0].GetComponentInChildren<Text>().text);
            Assert.Single(Object.FindObjectsOfType<Characters.Controller.ThirdPersonCharacter>(), u => u.GetSide());

            Host.RunUntil(() => Time.time > 6);
            Host.Press(bars[1].GetComponent<Button>());
            Host.Press(bars[1].GetComponent<Button>());
            Assert.True(bars[1].IsRun() && !bars[0].IsRun());
            Assert.Equal(units.GetPrefabPlayerUnits()[1].character.color, playerBase.color);
            Assert.Equal(1, units.GetStatisticBattle().CountMissingClick);
            bool thrown = false, damageShown = false;
            Host.RunUntil(() => Time.time > 12);
            Host.Press(bars[0].GetComponent<Button>());
            Assert.True(Host.RunUntil(() =>
            {
                thrown |= Object.FindObjectsOfType<Shell>().Any(s => !s.GetComponent<Rigidbody>().isKinematic);
                damageShown |= Object.FindObjectsOfType<ScoreTextScript>().Any(t => t.IsRun());
                return units.IsBattleEnd();
            }, 30 * 60));

            Assert.True(units.IsWinner());
            Assert.True(thrown && damageShown);
            StatisticBattle statistic = units.GetStatisticBattle();
            Assert.Equal(new[] { 1, 4 }, statistic.countPlayer.Keys.OrderBy(id => id));
            Assert.Equal(new[] { 3, 4, 5, 6 }, statistic.countEnemy.Keys.OrderBy(id => id));
            Assert.Equal(1, statistic.countEnemy[5].CountCreate);
            Assert.All(statistic.countEnemy.Values, p => Assert.Equal(p.CountCreate, p.CountDead));
            InfoLevel level = GameData.Instance.InfoLevels.First(l => l.group == 0 && l.id == 5);
            var service = new PersonCharacterService();
            int coins = statistic.countEnemy.Sum(p => p.Value.CountDead * service.CalculatePersonCharacterLevel(
                GameData.Instance.InitInfoPersonsCharacter[p.Key - 1],
                p.Key == level.boss.idUnit ? level.boss.level : level.units.First(u => u.idUnit == p.Key).level).pointKill);
            Assert.Equal(coins.ToString("N0"), GameObject.Find("Coins").GetComponentInChildren<Text>().text);
            Assert.NotNull(Object.FindObjectOfType<FinalController>());
            Assert.Null(GameObject.Find("ProgressBars"));
            Assert.Empty(Host.Exceptions);
        }
    }
}
