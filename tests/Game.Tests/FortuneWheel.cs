/*
 * Drives the fortune-wheel scene end to end. A level-choice scene with a Twist button leads into a
 * wheel built by FortuneScene, whose six prize prefabs come from Prize. Start sends every scene
 * load through one builder, so only RouletteFortune gets the wheel. Each test fixes Unity's random
 * seed before pressing Spin, because the prize the wheel lands on decides the coins, texts and
 * names checked afterwards. Saves go to a fresh folder per run, and a second World.Start on the
 * same folder reads them back.
 */
using System.Linq;
using Roulette;
using UI.Buttons;
using UI.Modal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FortuneWheel
    {
        /// <summary>A prize card: its item script with the amount, a label, a collider for the arrow.</summary>
        private static GameObject Prize<T>(string name, string field, int value, GameObject body) where T : Component
        {
            // The collider sits on the prize object itself, and the Label is the prize's only Text
            // child.
            GameObject prize = Scenes.AddPrefab(name, null, typeof(CircleCollider2D));
            Scenes.AddPrefab("Label", prize.transform, typeof(Text));
            T item = prize.AddComponent<T>();
            // The amount field and the body field are named by string, so these strings have to
            // match the item scripts' field names. All six prizes share the same body prefab.
            Host.Set(item, field, value);
            Host.Set(item, "_bodyPrefab", body);
            return prize;
        }

        /// <summary>The wheel with six prizes, the arrow at the first one's place, spin, the block panel, the host.</summary>
        private static void FortuneScene()
        {
            Scenes.Loader();
            GameObject canvas = Scenes.Add("Canvas", null, typeof(RouletteFortuneController));
            Scenes.ModalDialogService(canvas.transform);
            Scenes.Add("Back", canvas.transform, typeof(Button), typeof(ButtonBack));
            Scenes.Add("Twist", canvas.transform, typeof(Button), typeof(ButtonTwist));
            GameObject body = Scenes.AddPrefab("BodyPrize", null, typeof(BodyPrize));
            Scenes.AddPrefab("Count", body.transform, typeof(Text));
            Scenes.AddPrefab("Description", body.transform, typeof(Text));
            // Radius 3 matches the arrow's x of 3 set below. Changing one without the other moves
            // the arrow off the ring of prizes.
            var roulette = Scenes.Add("Wheel", canvas.transform, typeof(RotationObject), typeof(RouletteController)).GetComponent<RouletteController>();
            Host.Set(roulette, "_radiusInsertItems", 3);
            // The six entries are what EveryPrizeCanBeWon counts to 6. Under seed 3 the second
            // entry, Percent10, is the one the first test expects under the arrow.
            Host.Set(roulette, "_itemRoulettePrefabs", new[]
            {
                Prize<RouletteItemFixedCoin>("Coins100", "_coin", 100, body),
                Prize<RouletteItemPercentCoin>("Percent10", "_percent", 10, body),
                Prize<RouletteItemSpeed>("Speed3", "_count", 3, body),
                Prize<RouletteItemFixedCoin>("Coins500", "_coin", 500, body),
                Prize<RouletteItemPercentCoin>("Percent50", "_percent", 50, body),
                Prize<RouletteItemSpeed>("Speed10", "_count", 10, body)
            });
            Scenes.Add("Arrow", canvas.transform, typeof(ArrowRoulette)).transform.localPosition = new Vector3(3, 0, 0);
            // Spin's caption is a child Text named Text, the same name used under KillTime.
            Scenes.Add("Text", Scenes.Add("Spin", canvas.transform, typeof(Button), typeof(TwistButton)).transform, typeof(Text));
            GameObject panel = Scenes.Add("TwistPanel", canvas.transform, typeof(TwistController));
            // The test expects GameObject.Find("Block") to return null before the first spin. Find
            // skips inactive objects, so this object has to stay inactive until a spin.
            GameObject block = Scenes.Add("Block", panel.transform, typeof(BlockTwist));
            Scenes.Add("Fill", block.transform, typeof(Image));
            Scenes.Add("Time", block.transform, typeof(Text));
            Scenes.Add("Text", Scenes.Add("KillTime", panel.transform, typeof(Button), typeof(KillPartTimeButton)).transform, typeof(Text));
            var host = Scenes.Add("Yakubovich", canvas.transform, typeof(Button), typeof(MoveObject), typeof(YakubovichController));
            // At speed 400, the 200-unit shift takes half a second, so the one-second runs in the
            // test complete each move.
            host.GetComponent<MoveObject>().speed = 400;
            Host.Set(host.GetComponent<YakubovichController>(), "_shift", new Vector3(-200, 0, 0));
        }

        private static void Start(string saves)
        {
            // The builder is called with the name of each scene as it loads. The last argument is
            // the scene the run opens first.
            World.Start(saves, name =>
            {
                if (name == "RouletteFortune")
                {
                    FortuneScene();
                }
                else
                {
                    // Every other scene, here the opening ChoiseLevel, gets only the loader and a
                    // Twist button whose press leads to the wheel.
                    Scenes.Loader();
                    Scenes.Add("Twist", null, typeof(Button), typeof(ButtonTwist));
                }
            }, "ChoiseLevel");
        }

        [Fact]
        public void ASpinPaysThePrizeUnderTheArrowAndBlocksTheWheelForADay()
        {
            Start(World.NewSaveFolder());
            Assert.True(Host.Press("Twist"));
            Host.Step(2);
            Assert.Equal("RouletteFortune", SceneManager.GetActiveScene().name);
            // The event carries, as JSON, the scene the wheel was opened from.
            Assert.Contains("OpenSceneTwist {\"Scence\":\"ChoiseLevel\"}", AppMetrica.Events);
            // Twist is gone because the level-choice scene has been replaced by the wheel.
            Assert.Null(GameObject.Find("Twist"));
            Assert.Equal(6, GameObject.Find("Wheel").transform.childCount);
            Assert.Null(GameObject.Find("Back"));
            Assert.Null(GameObject.Find("Block"));

            // Seed 3 lands the arrow on Percent10. A different seed, or any extra Random call
            // before the spin, changes the prize and every number after it.
            Random.InitState(3);
            Assert.True(Host.Press("Spin"));
            // Pressing Spin schedules exactly one local notification 86400 s (one day) ahead,
            // checked before the wheel has stopped.
            Assert.Equal("The wheel is ready", LocalNotification.Scheduled.Single().Title);
            Assert.Equal(86400, LocalNotification.Scheduled.Single().Delay.TotalSeconds, 0);
            // The prize modal appears only once the wheel stops, so the host runs until it exists.
            Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ModalController>() != null));
            Host.Run(1);
            // Only the prefix is compared, because the spin and the one-second run both use up
            // time: anything from 23:59:50 to 23:59:59 passes.
            Assert.StartsWith("Next spin in 23:59:5", GameObject.Find("Time").GetComponent<Text>().text);
            // The wheel child nearest the arrow point (3, 0, 0) is the prize it stopped on.
            // Instantiated prizes carry the prefab name plus (Clone).
            Transform under = GameObject.Find("Wheel").transform.Cast<Transform>()
                .OrderBy(item => (item.position - new Vector3(3, 0, 0)).magnitude).First();
            Text[] prize = Object.FindObjectOfType<BodyPrize>().GetComponentsInChildren<Text>();
            Assert.Equal("Percent10(Clone)", under.name);
            // Percent10 pays 10 % of the coins held. The "30" shown means a balance of 300, which
            // the 330 after collecting confirms.
            Assert.Equal(new[] { "30", "10 % of your coins" }, prize.Select(t => t.text));
            Assert.Equal("Your prize", Object.FindObjectOfType<ModalController>().GetComponentInChildren<Text>().text);

            // The modal's last button closes it, and only after that press are the balance, the
            // closed modal and the returned Back button checked.
            Host.Press(Object.FindObjectOfType<ModalController>().GetComponentsInChildren<Button>().Last());
            Assert.Equal(330, GameData.Instance.playerAchievement.Coin);
            Assert.Null(Object.FindObjectOfType<ModalController>());
            Assert.NotNull(GameObject.Find("Back"));

            // KillTime cuts the wait by two hours. The label drops to 21:59:5x, the fill to 1 -
            // 7200/86400 ≈ 0.92, and the newest notification is set 79200 s ahead (86400 - 7200).
            Assert.True(Host.Press("KillTime"));
            Host.Step();
            Assert.StartsWith("Next spin in 21:59:5", GameObject.Find("Time").GetComponent<Text>().text);
            Assert.Equal(1 - 7200f / 86400, GameObject.Find("Fill").GetComponent<Image>().fillAmount, 2);
            Assert.Equal(79200, LocalNotification.Scheduled.Last().Delay.TotalSeconds, 0);
            Assert.Contains("KillTimeWaitTwist", AppMetrica.Events);

            Transform yakubovich = GameObject.Find("Yakubovich").transform;
            // The first press starts the host's move. A second press while it is still moving is
            // refused.
            Assert.True(Host.Press("Yakubovich"));
            Assert.False(Host.Press("Yakubovich"));
            Host.Run(1);
            // After one second the move to -200 has finished. The next press is accepted and
            // brings the host back to 0.
            Assert.Equal(-200, yakubovich.localPosition.x);
            Assert.True(Host.Press("Yakubovich"));
            Host.Run(1);
            Assert.Equal(0, yakubovich.localPosition.x);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void EveryPrizeCanBeWon()
        {
            // Over twenty seeds, each on a fresh save folder opening straight at the wheel, the
            // spins must land on all six prizes. The arrow's Checked() result is recorded by its
            // object name.
            var won = new System.Collections.Generic.HashSet<string>();
            for (int seed = 0; seed < 20; seed++)
            {
                World.Start(World.NewSaveFolder(), name => FortuneScene(), "RouletteFortune");
                Random.InitState(seed);
                Assert.True(Host.Press("Spin"));
                Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ModalController>() != null));
                won.Add(((Component)Object.FindObjectOfType<ArrowRoulette>().Checked()).name);
            }
            Assert.Equal(6, won.Count);
        }

        [Fact]
        public void TheCountdownShowsWholeHoursMinutesAndSeconds()
        {
            string saves = World.NewSaveFolder();
            World.Start(saves);
            // The cast makes the product 64-bit. 52200 s ago leaves 86400 - 52200 = 34200 s, which
            // is 9 h 30 min, so the label shows 09:29:5x. The second start reuses the save folder,
            // so this countdown can only come from the stored time.
            GameData.Instance.SetTimeRouletteLastRun(System.DateTime.Now.Ticks - 52200 * (long)BlockTwist.TICKS_IN_SECOND);
            World.Start(saves, name => FortuneScene(), "RouletteFortune");
            Assert.StartsWith("Next spin in 09:29:5", GameObject.Find("Time").GetComponent<Text>().text);
            Host.Run(3);
            // Three seconds later the label is about 09:29:56, still inside the checked prefix and
            // still with zero-padded whole hours.
            Assert.StartsWith("Next spin in 09:29:5", GameObject.Find("Time").GetComponent<Text>().text);
            Assert.Empty(Host.Exceptions);
        }
    }
}
