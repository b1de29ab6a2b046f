/*
 * Checks the configuration the game loads at start: labels, unit definitions, levels and
 * achievements. The constructor starts a fresh world for every test, since xUnit builds a new
 * instance per test. Reflection walks GameLabel's public instance properties and the string fields
 * of each value. Unit stats are computed at every level from 1 to MAX_UNIT_LEVEL and compared with
 * the level before.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
    public class Data
    {
        public Data()
        {
            World.Start(World.NewSaveFolder());
        }

        [Fact]
        public void GameLabelReadsEveryLabelAndGameDataBothConfigurations()
        {
            foreach (PropertyInfo label in typeof(GameLabel).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                object value = label.GetValue(GameLabel.Instance);
                Assert.True(value != null, label.Name);
                // A collection label must hold at least one entry; any other value passes this
                // line.
                Assert.True(!(value is ICollection collection) || collection.Count > 0, label.Name);
                // Every string field of the label's value must be non-empty; the assertion message
                // names the label and field.
                foreach (FieldInfo text in value.GetType().GetFields().Where(f => f.FieldType == typeof(string)))
                {
                    Assert.False(string.IsNullOrEmpty((string)text.GetValue(value)), label.Name + "." + text.Name);
                }
            }
            Assert.Equal(12, GameData.Instance.InitInfoPersonsCharacter.Length);
            Assert.Equal(36, GameData.Instance.InfoLevels.Length);
        }

        [Fact]
        public void LevelsRunInFourGroupsOfNineAndNameOnlyKnownUnits()
        {
            var unitIds = GameData.Instance.InitInfoPersonsCharacter.Select(u => u.id).ToArray();
            Assert.Equal(Enumerable.Range(1, 12), unitIds.OrderBy(id => id));
            foreach (InfoLevel level in GameData.Instance.InfoLevels)
            {
                Assert.InRange(level.group, 0, GameData.Instance.CountAllGroupLevel);
                Assert.InRange(level.id, 0, 8);
                Assert.NotEmpty(level.units);
                Assert.All(level.units, unit => Assert.Contains(unit.idUnit, unitIds));
                // A boss id of 0 is accepted without being a unit id.
                Assert.True(level.boss.idUnit == 0 || unitIds.Contains(level.boss.idUnit), level.GetGroupLevel());
            }
            // With level ids 0 to 8 and 36 distinct group_id keys, the levels fill four groups of
            // nine without repeats.
            Assert.Equal(36, GameData.Instance.InfoLevels.Select(l => l.GetGroupLevel()).Distinct().Count());
        }

        [Fact]
        public void EveryUnitHasANamedTypeADescriptionAndItsAchievement()
        {
            foreach (InitInfoPersonCharacter unit in GameData.Instance.InitInfoPersonsCharacter)
            {
                Assert.True(GameLabel.Instance.UnitTypes.ContainsKey(unit.type), unit.name);
                Assert.True(GameLabel.Instance.UnitDescriptions.ContainsKey(unit.id), unit.name);
                Assert.NotEqual(0, unit.countVictim);
                // Each unit's achievement id is 100 plus its unit id, for example 103 for unit 3.
                Assert.NotNull(GameAchievement.Instance.GetAchievementById(100 + unit.id));
                PersonCharacter previous = null;
                for (int level = 1; level <= GameData.MAX_UNIT_LEVEL; level++)
                {
                    PersonCharacter stats = GameData.Instance.calculatePersonCharacterService.CalculatePersonCharacterLevel(unit, level);
                    Assert.True(stats.health > 0 && stats.damage > 0 && stats.timeCreate > 0, unit.name);
                    // Health and damage may stay equal from one level to the next but must never
                    // drop.
                    Assert.True(previous == null || stats.health >= previous.health && stats.damage >= previous.damage, unit.name + " " + level);
                    // The ratio stays within 0 to 1 only when MaxGoodPersonCharacter's timeCreate
                    // is no larger than the unit's at any level.
                    Assert.InRange(GameData.Instance.MaxGoodPersonCharacter.timeCreate / stats.timeCreate, 0f, 1f);
                    previous = stats;
                }
            }
            Assert.Contains(GameData.Instance.InitInfoPersonsCharacter, unit => unit.type == "throw");
            // Achievements 1 through 16 must all exist alongside the per-unit ones.
            Assert.All(Enumerable.Range(1, 16), id => Assert.NotNull(GameAchievement.Instance.GetAchievementById(id)));
            Assert.Equal(GameData.Instance.CountAllGroupLevel + 1, GameLabel.Instance.LevelGroups.Length);
        }
    }
}
