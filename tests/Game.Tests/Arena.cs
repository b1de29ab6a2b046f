/*
 * Builds one arena map holding every moving and damaging piece and checks, over simulated time,
 * what each does to the unit placed in its way. Unit makes a tagged unit with 100 health, Trap
 * adds a collider with its trigger flag set, and EverySecond fixes a spawner's wait to exactly one
 * second. ArenaScene places each piece next to the unit it should reach. The single test steps
 * frames and runs seconds through Host, reading door heights, health, parents and spawned clones
 * between runs.
 */
using System.Linq;
using Characters.Controller;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class Arena
    {
        /// <summary>A unit as the scripts find it: tagged "Unit", its collider, its ragdoll body, its controller.</summary>
        internal static ThirdPersonCharacter Unit(string name, Vector3 position)
        {
            var unit = Add(name, position, typeof(BoxCollider), typeof(Rigidbody), typeof(ThirdPersonCharacter)).GetComponent<ThirdPersonCharacter>();
            unit.tag = "Unit";
            // _middleSpine is given the unit's own Rigidbody.
            Host.Set(unit, "_middleSpine", unit.GetComponent<Rigidbody>());
            // Every unit starts at 100 health, the base of all the health assertions.
            unit.SetPersonCharacter(new PersonCharacter { health = 100 });
            return unit;
        }

        private static GameObject Add(string name, Vector3 position, params System.Type[] components)
        {
            GameObject go = Scenes.Add(name, null, components);
            go.transform.position = position;
            return go;
        }

        private static T Trap<T>(string name, Vector3 position, bool isTrigger) where T : Collider
        {
            var collider = Add(name, position, typeof(T)).GetComponent<T>();
            collider.isTrigger = isTrigger;
            return collider;
        }

        private static T EverySecond<T>(T spawner) where T : MonoBehaviour
        {
            // With the minimum and maximum wait both 1 second the random wait is fixed, so door
            // swaps and spawns land at known times.
            Host.Set(spawner, "minWaitTime", 1f);
            Host.Set(spawner, "maxWaitTime", 1f);
            return spawner;
        }

        /// <summary>A map: the sky, the light, the damage texts, the arena pieces and units in their way.</summary>
        internal static void ArenaScene()
        {
            Scenes.Loader();
            var sky = Scenes.Add("Main Camera", null, typeof(Camera), typeof(Skybox), typeof(SkyboxRandom)).GetComponent<SkyboxRandom>();
            sky.tag = "MainCamera";
            Host.Set(sky, "_materialsSkybox", new[] { new Material { name = "Day" }, new Material { name = "Night" } });
            Host.Set(sky, "_skybox", sky.GetComponent<Skybox>());
            Scenes.Add("Light", null, typeof(Light), typeof(ShadowLight));
            Scenes.Add("HashDamage", null, typeof(HashDamage));
            Host.Set(Scenes.Add("ScoreTexts", null, typeof(global::Battle.HashScoreText)).GetComponent<global::Battle.HashScoreText>(), "prefabScoreText",
                Scenes.AddPrefab("ScoreText", null, typeof(TextMesh), typeof(ScoreTextScript)));

            var doors = EverySecond(Scenes.Add("Doors", null, typeof(DoorsController)).GetComponent<DoorsController>());
            Host.Set(doors, "doorsGroupOne", new[] { Scenes.Add("DoorA", doors.transform, typeof(MoveObject)).GetComponent<MoveObject>() });
            Host.Set(doors, "doorsGroupToo", new[] { Scenes.Add("DoorB", doors.transform, typeof(MoveObject)).GetComponent<MoveObject>() });
            // Both door groups move at speed 11.
            doors.GetComponentsInChildren<MoveObject>().ToList().ForEach(door => door.speed = 11);

            // The saw runs from its start (-4, 0, 10) toward (3.2, 0, 10) at speed 8; the unit
            // Sawed at x = 0 is 4 units along, so it is reached at 0.5 seconds.
            var saw = Trap<BoxCollider>("Saw", new Vector3(-4, 0, 10), true).gameObject.AddComponent<Saw>();
            saw.gameObject.AddComponent<SawSound>();
            saw.damage = 30;
            saw.speedMoved = 8;
            Host.Set(saw, "startMarker", saw.transform.position);
            Host.Set(saw, "endMarker", new Vector3(3.2f, 0, 10));
            Host.Set(saw, "shiftRotation", new Vector3(0, 0, 20));
            Unit("Sawed", new Vector3(0, 0, 10));
            // The press deals 40 and the ball 25 on contact, taking their units from 100 to 60 and
            // 75; the spikes set damage equal to health, which leaves their unit at 0.
            Trap<BoxCollider>("Press", new Vector3(10, 0, 0), false).gameObject.AddComponent<DamageColliderBox>().damage = 40;
            Unit("Pressed", new Vector3(10, 0, 1.02f));
            Trap<SphereCollider>("Spikes", new Vector3(14, 0, 0), false).gameObject.AddComponent<DamageColliderSphere>().isDamagEqualsHealth = true;
            Unit("Spiked", new Vector3(14, 0, 1.02f));
            Trap<SphereCollider>("Ball", new Vector3(-10, 0.5f, 0), false).gameObject.AddComponent<DamageColliderSphere>().damage = 25;
            Unit("Balled", new Vector3(-10, 0, 1.02f));

            GameObject fire = Scenes.AddPrefab("Fire", null, typeof(SphereCollider), typeof(Rigidbody), typeof(MoveObject));
            fire.tag = "Fire";
            fire.GetComponent<SphereCollider>().radius = 0.2f;
            fire.GetComponent<Rigidbody>().isKinematic = true;
            GameObject fuse = Scenes.Add("Fuse", null, typeof(LineRenderer), typeof(Fuse));
            // The fuse line runs (20,0,0) → (20,0,4) → (24,0,4), 4 + 4 = 8 units long, so at speed
            // 8 the fire takes 1 second to reach its end at the bomb.
            Host.Set(fuse.GetComponent<LineRenderer>(), "m_Positions", new[] { new Vector3(20, 0, 0), new Vector3(20, 0, 4), new Vector3(24, 0, 4) });
            Host.Set(fuse.GetComponent<Fuse>(), "_firePrefab", fire);
            Host.Set(fuse.GetComponent<Fuse>(), "_speed", 8f);
            // The charge is a trigger child of Bomb, and the test checks for the whole Bomb object
            // being gone. Radius 5 covers Bombed, 2 units away, and the window, 3 units away.
            var bomb = Scenes.Add("Charge", Add("Bomb", new Vector3(24, 0, 4)).transform, typeof(SphereCollider), typeof(BombFuseController));
            bomb.GetComponent<SphereCollider>().isTrigger = true;
            bomb.GetComponent<BombFuseController>().effectiveRadius = 5;
            Host.Set(bomb.GetComponent<BombFuseController>(), "_explosion",
                Scenes.AddPrefab("Explosion", null, typeof(ParticleSystem), typeof(ParticleSystemMultiplier), typeof(ExplosionPhysicsForce)));
            Unit("Bombed", new Vector3(26, 0, 4));
            var window = Add("Window", new Vector3(24, 0, 7), typeof(BoxCollider), typeof(Rigidbody), typeof(BreakerWindows)).GetComponent<BreakerWindows>();
            window.GetComponent<Rigidbody>().useGravity = false;
            window.transform.localScale = new Vector3(2, 0.1f, 1.5f);
            // With isCrushCascade set and prefabGlass given, the window is replaced by glass
            // pieces; the test counts four enabled ones.
            window.isCrushCascade = true;
            window.prefabGlass = Scenes.AddPrefab("GlassPiece", null, typeof(BoxCollider), typeof(Rigidbody), typeof(BreakerWindows));

            // The death zone is a 200 × 2 × 200 trigger centred at y = -10; a unit moved into it
            // is killed and destroyed.
            var zone = Trap<BoxCollider>("DeathZone", new Vector3(0, -10, 0), true);
            zone.size = new Vector3(200, 2, 200);
            zone.gameObject.AddComponent<PlaygroundDeath>();
            Unit("Faller", new Vector3(0, 0, 30));
            // Barrels spawn around point (60, -5, 0); the test later sees their z within ±5.
            var barrels = EverySecond(Scenes.Add("Barrels", null, typeof(GeneratorRandomPoint)).GetComponent<GeneratorRandomPoint>());
            Host.Set(barrels, "prefabsObject", new[] { Scenes.AddPrefab("Barrel", null, typeof(SphereCollider), typeof(Rigidbody)) });
            Host.Set(barrels, "point", new Vector3(60, -5, 0));
            var crates = EverySecond(Scenes.Add("Crates", null, typeof(Generator)).GetComponent<Generator>());
            Host.Set(crates, "prefabObject", Scenes.AddPrefab("Crate", null));
            // A crate appears at one of these two points.
            Host.Set(crates, "points", new[] { Add("P1", new Vector3(70, 0, 0)).transform, Add("P2", new Vector3(70, 0, 5)).transform });

            var platform = Trap<BoxCollider>("Platform", new Vector3(40, 0, 0), true);
            // The 6 × 1 × 6 trigger platform at x = 40 contains the rider at x = 42, 2 units from
            // its centre, and the first step makes the rider its child.
            platform.size = new Vector3(6, 1, 6);
            platform.gameObject.AddComponent<Carousel>();
            var carousel = Scenes.Add("Carousel", null, typeof(CarouselController)).GetComponent<CarouselController>();
            Host.Set(carousel, "carousels", new[] { platform.transform });
            Host.Set(carousel, "shifts", new[] { new Vector3(0, 3, 0) });
            Unit("Rider", new Vector3(42, 0, 0));
        }

        private static float Y(string door)
        {
            return GameObject.Find(door).transform.localPosition.y;
        }

        private static int Health(string unit)
        {
            return GameObject.Find(unit).GetComponent<ThirdPersonCharacter>().GetPersonCharacter().health;
        }

        [Fact]
        public void ThePiecesMoveSpawnAndHurtTheUnitsInTheirWay()
        {
            World.Reset(World.NewSaveFolder(), name => ArenaScene());
            // The SHADOWS key is set to 1 before the map loads, and the light is then expected to
            // cast no shadows.
            PlayerPrefs.SetInt("SHADOWS", 1);
            Host.Load("Map");
            Host.Step();
            Assert.Contains(Object.FindObjectOfType<Skybox>().material.name, new[] { "Day", "Night" });
            Assert.Equal(LightShadows.None, Object.FindObjectOfType<Light>().shadows);
            // After one step the contact traps have already struck: 100 − 40 = 60, the spikes take
            // all 100, and 100 − 25 = 75.
            Assert.Equal(60, Health("Pressed"));
            Assert.Equal(0, Health("Spiked"));
            Assert.Equal(75, Health("Balled"));
            Transform rider = GameObject.Find("Rider").transform;
            Assert.Equal(Object.FindObjectOfType<Carousel>().transform, rider.parent);
            // The lift sits under a parent turned 30° and scaled 3; the test checks only that its
            // move ends and is announced through MOVE_OBJECT_END.
            var lift = Scenes.Add("Lift", Scenes.Add("Shaft", null).transform, typeof(MoveObject)).GetComponent<MoveObject>();
            lift.transform.parent.rotation = Quaternion.Euler(0, 30, 0);
            lift.transform.parent.localScale = Vector3.one * 3;
            var moved = new System.Collections.Generic.List<GameObject>();
            Messenger<GameObject>.AddListener(MoveObject.MOVE_OBJECT_END, moved.Add);
            lift.StartMove(new Vector3(0.3f, 1.1f, 0.7f), false);

            // At 0.5 seconds the first door group is down at -2.75 and the second has not moved;
            // the saw has hit once for 30, shown as a score text.
            Host.Run(0.5f);
            Assert.Equal(-2.75f, Y("DoorA"));
            Assert.Equal(0, Y("DoorB"));
            Assert.Equal(70, Health("Sawed"));
            Assert.Contains(Object.FindObjectsOfType<TextMesh>(), text => text.text == "30");
            // The rider stays 2 units from the platform centre while moving more than 1 from where
            // it began, so it is carried around that centre.
            Assert.Equal(2, (rider.position - new Vector3(40, 0, 0)).magnitude, 3);
            Assert.True((rider.position - new Vector3(42, 0, 0)).magnitude > 1);
            // Moving the rider off the platform unparents it on the next step.
            rider.position = new Vector3(50, 0, 0);
            GameSound.Instance.SetMute(true);
            var faller = GameObject.Find("Faller").GetComponent<ThirdPersonCharacter>();
            faller.transform.position = new Vector3(0, -10, 30);
            Host.Step();
            Assert.Null(rider.parent);
            Assert.True(GameObject.Find("Saw").GetComponent<AudioSource>().mute);
            Assert.False(faller.IsLive());
            // faller == null uses Unity's overloaded equality, which is true once the object is
            // destroyed even though the reference remains.
            Assert.True(faller == null);

            // By 1.5 seconds the doors have swapped, the bomb is gone, Bombed has taken 500 (100 −
            // 500 = −400), and the window has broken into four glass pieces.
            Host.Run(1f);
            Assert.Contains(lift.gameObject, moved);
            // The listener is removed once its check is done, so the list stops receiving later
            // moves.
            Messenger<GameObject>.RemoveListener(MoveObject.MOVE_OBJECT_END, moved.Add);
            Assert.True(GameObject.Find("Saw").transform.localPosition.x < 3, "the saw runs back");
            Assert.Equal(0, Y("DoorA"));
            Assert.Equal(-2.75f, Y("DoorB"));
            Assert.Null(GameObject.Find("Bomb"));
            Assert.Equal(100 - 500, Health("Bombed"));
            Assert.Null(GameObject.Find("Window"));
            Assert.Equal(4, Object.FindObjectsOfType<BreakerWindows>().Count(piece => piece.name == "GlassPiece(Clone)" && piece.enabled));
            Assert.Contains(GameObject.Find("Crate(Clone)").transform.position, new[] { new Vector3(70, 0, 0), new Vector3(70, 0, 5) });
            GameObject barrel = GameObject.Find("Barrel(Clone)");
            Assert.InRange(barrel.transform.position.z, -5, 5);
            // RunUntil runs for up to 60 seconds and returns true once the barrel has been
            // destroyed.
            Assert.True(Host.RunUntil(() => barrel == null, 60));

            // At 3 seconds Sawed still has 70, so the saw has not hit it a second time, and the
            // explosion clone has been removed.
            Host.Run(1.5f);
            Assert.Equal(70, Health("Sawed"));
            Assert.Null(GameObject.Find("Explosion(Clone)"));
            Assert.Empty(Host.Exceptions);
        }
    }
}
