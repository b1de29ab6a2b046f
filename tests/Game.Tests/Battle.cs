/*
 * Drives whole battles and parts of the battle logic and checks what the player would see. Fight
 * seeds a fresh world, sets the tutorial flag and the count of x2 speed uses, and plays level 0_5.
 * It returns the scene's UnitManager, which the first test reads for statistics and the end of the
 * battle. That test steps the host clock, presses the unit bars and latches events that last only
 * a few frames. The other two tests call the AI and the ballistics service directly, outside any
 * battle scene.
 */
using System.Collections.Generic;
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
    /// <summary>
    /// Shares its name with the Battle namespace, so the AI test below reaches the namespace
    /// through global::.
    /// </summary>
    public class Battle
    {
        /// <summary>
        /// Level 0_5 (Axemen, Archers, Javelineers and a Slinger boss) against a Swordsman and a
        /// Bomber at level 5.
        /// </summary>
        public static UnitManager Fight(bool tutorialSeen = true, int speedX2 = 10)
        {
            // Every call starts from a new save folder, so coins, open units and achievements
            // never carry over from an earlier test.
            World.Start(World.NewSaveFolder());
            // Seeding Unity's random generator fixes the AI's choices and spawn timing, which the
            // exact counts asserted later depend on.
            Random.InitState(5);
            // A value of 1 marks the banner tutorial as seen, so the battle starts without the
            // modal that pauses time; BattleMenu passes false to get that modal.
            PlayerPrefs.SetInt(UI.Menu.Banner.BannerTutorialController.TUTORIAL_BANNER, tutorialSeen ? 1 : 0);
            GameData.Instance.playerAchievement.speed_x2 = speedX2;
            // Unit ids 1 and 7 at level 5 become the player's two bars, in that order.
            BattleScenes.Play(0, 5, BattleScenes.Unit(1, 5), BattleScenes.Unit(7, 5));
            return Object.FindObjectOfType<UnitManager>();
        }

        [Fact]
        public void BarsSpawnTheUnitsTheAiCountersAndTakingTheEnemyBaseEndsTheBattle()
        {
            UnitManager units = Fight();
            ProgressBar[] bars = Object.FindObjectsOfType<ProgressBar>();
            PersonCharacter swordsman = units.GetPrefabPlayerUnits()[0].character;
            // FindObjectsOfType must return the bar for unit 1 first here, at x = -100, and the
            // bar for unit 7 second, at x = 100; later indexing into bars relies on that order.
            Assert.Equal(new[] { -100f, 100f }, bars.Select(b => b.transform.parent.localPosition.x));
            Assert.Equal(0.7f, bars[0].GetComponent<Image>().color.a);
            // The first bar is selected from the start and the second is idle.
            Assert.True(bars[0].IsRun() && !bars[1].IsRun());
            Assert.False(bars[0].GetComponentInChildren<Text>().enabled);
            Material playerBase = GameObject.Find("Target1").GetComponentInChildren<MeshRenderer>().material;
            Assert.Equal(swordsman.color, playerBase.color);

            // A tenth of a second past the swordsman's create time is enough for exactly one unit
            // to have spawned and for its bar counter to show 1.
            Host.Run(swordsman.timeCreate + 0.1f);
            Assert.Equal("1", bars[0].GetComponentInChildren<Text>().text);
            Assert.Single(Object.FindObjectsOfType<Characters.Controller.ThirdPersonCharacter>(), u => u.GetSide());

            Material enemyBase = GameObject.Find("Target2").GetComponentInChildren<MeshRenderer>().material;
            bool countered = false;
            // The |= latches a match that may last only a few frames. The run still continues
            // until at least 6 s, so the enemy's colour must have matched the unit at index 5 at
            // some point by then.
            Host.RunUntil(() => (countered |= enemyBase.color == GameData.Instance.InitInfoPersonsCharacter[5].color) && Time.time > 6);
            Assert.True(countered, "the Javelineer counters the Swordsman");
            Host.Press(bars[1].GetComponent<Button>());
            Host.Press(bars[1].GetComponent<Button>());
            Assert.True(bars[1].IsRun() && !bars[0].IsRun());
            Assert.Equal(units.GetPrefabPlayerUnits()[1].character.color, playerBase.color);
            Assert.Equal(1, units.GetStatisticBattle().CountMissingClick);
            var thrown = new Dictionary<Shell, float>();
            bool hit = false, exploded = false, damageShown = false;
            // After 12 s the test selects the first bar again, so both player unit types end up on
            // the field.
            Host.RunUntil(() => Time.time > 12);
            Host.Press(bars[0].GetComponent<Button>());
            // The lambda runs repeatedly and latches three events that each last only a few
            // frames. The 30 * 60 argument caps how long RunUntil keeps running, and a true result
            // means the battle ended within that cap.
            Assert.True(Host.RunUntil(() =>
            {
                // A shell whose Rigidbody is no longer kinematic has been released. TryAdd keeps
                // the time it was first seen in flight and ignores later frames.
                foreach (Shell shell in Object.FindObjectsOfType<Shell>().Where(s => !s.GetComponent<Rigidbody>().isKinematic))
                {
                    thrown.TryAdd(shell, Time.time);
                }
                // A hit is a tracked shell that compares equal to null, meaning it was destroyed,
                // while less than its timeExistence minus 0.5 s had passed since release. With
                // timeExistence 3, a shell gone 1.2 s after release counts; one that lasted the
                // full 3 s does not.
                hit |= thrown.Any(s => s.Key == null && Time.time - s.Value < s.Key.timeExistence - 0.5f);
                exploded |= Object.FindObjectOfType<ExplosionPhysicsForce>() != null;
                damageShown |= Object.FindObjectsOfType<ScoreTextScript>().Any(t => t.IsRun());
                return units.IsBattleEnd();
            }, 30 * 60));

            Assert.True(units.IsWinner());
            Assert.True(hit && exploded && damageShown);
            StatisticBattle statistic = units.GetStatisticBattle();
            // The player keys are exactly the two unit ids passed to Play. The enemy keys are the
            // ids the level spawned.
            Assert.Equal(new[] { 1, 7 }, statistic.countPlayer.Keys.OrderBy(id => id));
            Assert.Equal(new[] { 3, 4, 5, 6 }, statistic.countEnemy.Keys.OrderBy(id => id));
            Assert.Equal(1, statistic.countEnemy[5].CountCreate);
            Assert.All(statistic.countEnemy.Values, p => Assert.Equal(p.CountCreate, p.CountDead));
            InfoLevel level = GameData.Instance.InfoLevels.First(l => l.group == 0 && l.id == 5);
            var service = new PersonCharacterService();
            // Expected coins are the sum, over each enemy id, of its death count times pointKill
            // at the level it spawned at. The boss entry supplies the level for the boss id;
            // otherwise the first matching level.units entry does. For example, 4 deaths at 10
            // points plus 1 boss death at 50 points gives 90.
            int coins = statistic.countEnemy.Sum(p => p.Value.CountDead * service.CalculatePersonCharacterLevel(
                GameData.Instance.InitInfoPersonsCharacter[p.Key - 1],
                p.Key == level.boss.idUnit ? level.boss.level : level.units.First(u => u.idUnit == p.Key).level).pointKill);
            // N0 formats with group separators and no decimals, as the coin counter shows it.
            Assert.Equal(coins.ToString("N0"), GameObject.Find("Coins").GetComponentInChildren<Text>().text);
            Assert.NotNull(Object.FindObjectOfType<FinalController>());
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheAiCountersEachPlayerUnitWithItsOwnBestPick()
        {
            World.Start(World.NewSaveFolder());
            // Stats are taken at level 5, and an id maps to index id - 1.
            PersonCharacter[] Characters(params int[] ids) => ids.Select(id => GameData.Instance.calculatePersonCharacterService
                .CalculatePersonCharacterLevel(GameData.Instance.InitInfoPersonsCharacter[id - 1], 5)).ToArray();
            PersonCharacter[] enemies = Characters(3, 5, 7), players = Characters(2, 4, 8);
            var ai = new global::Battle.ArtificialIntelligence.ArtificialIntelligenceV1();
            ai.Init(enemies, players);
            // Only the third player unit is reported to the AI, so NextEnemy has to return the
            // enemy index that counters that one unit.
            ai.Add(players[2], true);
            Assert.Equal("Slinger", enemies[ai.NextEnemy()].name);
        }

        [Fact]
        public void ThrowsPastTheRangeDownhillAndOverAWallAtAnyHeightKeepTheirAim()
        {
            World.Start(World.NewSaveFolder());
            var ballistics = new Ballistics.BallisticsService();
            // A force of 100 for 0.1 s on a mass of 1 reaches 10^2 / 9.8 at most, at 45 degrees.
            Assert.True(new Vector3(1, 1, 0).normalized == ballistics.Calculate(Vector3.zero, true, new Vector3(30, 0, 0), 1, 100).normaleForce);
            // From a height of 4 to a target 8 away on the ground, the expected direction is level
            // along the x axis.
            Assert.True(Vector3.right == ballistics.Calculate(new Vector3(0, 4, 0), true, new Vector3(8, 0, 0), 1, 100).normaleForce);

            // A wall 4.5 high stands halfway between thrower and target, so each throw has to
            // clear it.
            Transform wall = Scenes.Add("Wall", null, typeof(BoxCollider)).transform;
            wall.localScale = new Vector3(1, 4.5f, 1);
            // Thrower, target and wall are lifted together from y = 0 to y = 5. Only the absolute
            // height changes between the two shots.
            var shots = new[] { 0f, 5f }.Select(y =>
            {
                wall.position = new Vector3(5, y, 0);
                return ballistics.Calculate(new Vector3(0, y, 0), true, new Vector3(10, y, 0), 1, 100);
            }).ToArray();
            Assert.True(shots[0].normaleForce == shots[1].normaleForce);
            Assert.Equal(shots[0].force, shots[1].force, 3);
        }
    }
}
