/*
 * Spawns a Mine, Bomb or Checker on the arena map and checks which units it damages. Run
 * configures a prefab, instantiates it at a position and starts it for side true with a damage and
 * an idUnit. Unit creates a unit inside Host.Build and sets its side, false by default. Health
 * reads the units' health in the order given, so each expected array matches that order. Start
 * loads the arena map before any of this.
 */
using System.Linq;
using Characters.Controller;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Mine and the Checker on the arena map, away from its pieces, run by a unit of side true
    /// (as AIDistanceController runs a released shell) among units of both sides.
    /// </summary>
    public class Shells
    {
        private static T Run<T>(string name, Vector3 position, int damage, int idUnit, float radius, GameObject effect) where T : Bomb
        {
            // Run widens the Mine's box and the Bomb's sphere into its trigger; the Checker has none.
            GameObject prefab = Scenes.AddPrefab(name, null, typeof(T) == typeof(Mine) ? typeof(BoxCollider) : typeof(SphereCollider), typeof(T));
            prefab.tag = "Shell";
            // Settings go on the prefab before Instantiate, so the spawned clone carries them.
            var shell = prefab.GetComponent<T>();
            shell.effectiveRadius = radius;
            shell.timeExistence = 7;
            Host.Set(shell, "explosion", effect);
            shell = Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<T>();
            // The clone, not the prefab, is started; true is the side, so only units of side false
            // count as enemies.
            shell.Run(damage, true, idUnit);
            return shell;
        }

        private static ThirdPersonCharacter Unit(string name, float x, float z, bool side = false)
        {
            ThirdPersonCharacter unit = null;
            // The unit is captured through the closure, since Host.Build runs the lambda and
            // returns nothing.
            Host.Build(() => unit = Arena.Unit(name, new Vector3(x, 0, z)));
            unit.SetSide(side);
            return unit;
        }

        private static int[] Health(params ThirdPersonCharacter[] units)
        {
            return units.Select(u => u.GetPersonCharacter().health).ToArray();
        }

        private static void Start()
        {
            World.Reset(World.NewSaveFolder(), name => Arena.ArenaScene());
            Host.Load("Map");
            Host.Step();
        }

        [Fact]
        public void AMineSetOffByAnEnemyHurtsTheEnemiesAroundOnceAndSetsOffTheBombsNearIt()
        {
            Start();
            ThirdPersonCharacter friend = Unit("Friend", 0, -30.9f, true), walker = Unit("Walker", 0, -34),
                near = Unit("Near", -2, -32.1f), far = Unit("Far", 5, -30), dead = Unit("Dead", 1.5f, -30);
            // The defence id matches the Mine's idUnit 11, so Near takes half of the Mine's 40,
            // that is 20.
            near.GetPersonCharacter().defences = new[] { new Defence { id = 11, defence = 0.5f } };
            dead.GetPersonCharacter().health = 0;
            GameObject blast = Scenes.AddPrefab("Blast", null, typeof(ParticleSystem), typeof(ParticleSystemMultiplier), typeof(ExplosionPhysicsForce));
            Mine mine = Run<Mine>("Mine", new Vector3(0, 0, -30), 40, 11, 3, blast);
            Bomb bomb = Run<Bomb>("Bomb", new Vector3(-2, 0, -30), 25, 4, 2, blast);
            bomb.timeExistence = 30;

            // Friend starts within the Mine's radius and Walker outside it, so after a second both
            // shells must still exist.
            Host.Run(1);
            Assert.True(mine != null && bomb != null, "a friend in the trigger sets nothing off");
            // Moving Walker next to the Mine sets it off, and the Mine's blast then sets off the
            // Bomb.
            walker.transform.position = new Vector3(0.8f, 0, -30);
            Host.Step();
            Assert.True(mine == null && bomb == null);
            // Expected: Walker 100-40=60; Near 100-20-25=55; Far outside both radii; Dead stays 0;
            // Friend is on the shells' side.
            Assert.Equal(new[] { 100, 60, 55, 100, 0 }, Health(friend, walker, near, far, dead));
            Assert.Equal(2, Object.FindObjectsOfType<ExplosionPhysicsForce>().Count(e => e.name == "Blast(Clone)"));
            // Only damage texts near the blast are taken and sorted as strings; Dead produces no
            // number.
            Assert.Equal(new[] { "20", "25", "40" }, Object.FindObjectsOfType<TextMesh>().Where(t => t.transform.position.z < -20).Select(t => t.text).OrderBy(t => t));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ACheckerHurtsTheEnemiesAroundEveryThreeSecondsUnderOneCloudUntilItsLifetimeEnds()
        {
            Start();
            ThirdPersonCharacter friend = Unit("Friend", 1, -30, true), near = Unit("Near", 2, -30), far = Unit("Far", 6, -30);
            Checker checker = Run<Checker>("Checker", new Vector3(0, 0, -30), 15, 11, 3, Scenes.AddPrefab("Cloud", null));

            // No cloud and no damage before the first three seconds have passed.
            Host.Run(2.9f);
            Assert.Null(GameObject.Find("Cloud(Clone)"));
            Assert.Equal(new[] { 100, 100, 100 }, Health(friend, near, far));
            Host.Run(0.2f);
            // At 3.1 s Near, 2 units away, loses 15; Far, 6 away, is beyond the radius of 3, and
            // Friend shares the Checker's side.
            Assert.Equal(new[] { 100, 85, 100 }, Health(friend, near, far));
            // The cloud follows the moved Checker, and the second tick still uses that single
            // cloud.
            checker.transform.position = new Vector3(0, 0, -29);
            Host.Step();
            Assert.Equal(new Vector3(0, 0, -29), GameObject.Find("Cloud(Clone)").transform.position);
            Host.Run(3);
            Assert.Equal(new[] { 100, 70, 100 }, Health(friend, near, far));
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Cloud(Clone)");

            // At 7.1 s the lifetime of 7 has passed: the Checker and its cloud are gone, and the
            // last run shows no further damage.
            Host.Run(1);
            Assert.True(checker == null);
            Assert.Null(GameObject.Find("Cloud(Clone)"));
            Host.Run(3);
            Assert.Equal(new[] { 100, 70, 100 }, Health(friend, near, far));
            Assert.Empty(Host.Exceptions);
        }
    }
}
