/*
 * Builds the battle map and its UI in code instead of loading a scene file, and starts a level on
 * it. Play installs a SceneBuilder that calls Map when Map1 loads and Scenes.Loader for any other
 * scene except Start. It writes the level info and the chosen units to the store between scenes,
 * as troop choice would, then loads Map1 and steps twice so the scene's components start. Map
 * creates the camera, ground bounds, both bases, the unit and shell prefabs, the managers and the
 * battle UI. Host.Set hands each built prefab to the component under the named field.
 */
using System;
using System.Linq;
using Battle;
using Battle.Manager;
using Characters.Controller;
using UI.Achievement;
using UI.Buttons;
using UI.FinalPanel;
using UI.Menu;
using UI.Menu.Banner;
using UI.Menu.Controller;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Game.Tests
{
    /// <summary>
    /// The battle map as its scene file holds it: the bases Target1 and Target2, the managers, the
    /// battle UI, and the unit prefabs under Resources "Prefabs/Units/name" with their shells.
    /// </summary>
    public static class BattleScenes
    {
        /// <summary>Plays the level with the units as ChoiseTroops starts it, in a started game.</summary>
        public static void Play(int group, int id, params LevelUnit[] units)
        {
            Host.SceneBuilder = name =>
            {
                if (name == "Map1")
                {
                    Map();
                }
                else if (name != "Start")
                {
                    Scenes.Loader();
                }
            };
            GameData.Instance.playerAchievement.currentNumberLevel = id;
            GameData.Instance.playerAchievement.currentGroupLevel = group;
            // Array.Find yields null when no level matches the group and id, so the pair must name
            // an existing level.
            Store.StorageBetweenScenes.WriteStoreInfoLevel(Array.Find(GameData.Instance.InfoLevels, l => l.group == group && l.id == id));
            Store.StorageBetweenScenes.WriteStoreLevelUnits(units);
            SceneManager.LoadScene("Map1");
            // Two steps let the loaded scene's components run their start-up before the caller
            // inspects the scene.
            Host.Step(2);
        }

        public static LevelUnit Unit(int id, int level)
        {
            return new LevelUnit { idUnit = id, level = level };
        }

        public static Button ModalButton(string text)
        {
            // Returns the first button whose child Text reads the given text, or null when none
            // does.
            return UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.GetComponentInChildren<Text>()?.text == text);
        }

        public static void Map()
        {
            Scenes.Loader();
            GameObject camera = Scenes.Add("Main Camera", null, typeof(Camera), typeof(Blur));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 15, -25);
            // The ground spans x -12 to 12 and z -5 to 5, which encloses both bases at x = -10 and
            // 10.
            Host.GroundMin = new Vector3(-12, 0, -5);
            Host.GroundMax = new Vector3(12, 0, 5);
            // Target1 is the player's base and Target2 the enemy's; the battle tests read these
            // names to compare flag colours.
            Base("Target1", -10);
            Base("Target2", 10);
            RegisterUnits();

            Scenes.Add("BattleManager", null, typeof(BattleManager), typeof(UnitManager), typeof(UIManager), typeof(HashDamage));
            Host.Set(Scenes.Add("ScoreTexts", null, typeof(HashScoreText)).GetComponent<HashScoreText>(), "prefabScoreText",
                Scenes.AddPrefab("ScoreText", null, typeof(TextMesh), typeof(ScoreTextScript)));

            Transform canvas = Scenes.Add("Canvas", null).transform;
            Scenes.Add("Text", Scenes.Add("Coins", canvas, typeof(CoinController)).transform, typeof(Text));
            GameObject bar = Scenes.AddPrefab("ProgressBar", null);
            GameObject fill = Scenes.AddPrefab("Bar", bar.transform, typeof(ProgressBar), typeof(Button));
            Scenes.AddPrefab("Icon", fill.transform, typeof(Image));
            Scenes.AddPrefab("Count", fill.transform, typeof(Text));
            // The bar prefab is a root with a Bar child holding the ProgressBar and Button, plus
            // an Icon image and a Count text; the tests read the Count text for the spawned-unit
            // number.
            Host.Set(Scenes.Add("ProgressBars", canvas, typeof(ProgressBarController)).GetComponent<ProgressBarController>(), "_prefabProgressBar", bar);

            Scenes.ModalDialogService(canvas);
            GameObject settings = Scenes.AddPrefab("SettingBody", null);
            Scenes.AddPrefab("Text", Scenes.AddPrefab("ButtonBackPlay", settings.transform, typeof(Button), typeof(ButtonBackPlay)).transform, typeof(Text));
            Scenes.AddPrefab("Text", Scenes.AddPrefab("ButtonExitBattle", settings.transform, typeof(Button), typeof(ButtonExitBattle)).transform, typeof(Text));
            // The settings body's ButtonBackPlay and ButtonExitBattle are the buttons the pause
            // tests press by name.
            Host.Set(Scenes.Add("Menu", canvas, typeof(MenuBattle)).GetComponent<MenuBattle>(), "_prefabModalSettingBody", settings);
            Scenes.Add("Feature", canvas, typeof(FeatureController));
            Scenes.Add("ButtonPause", canvas, typeof(Button), typeof(Image), typeof(ButtonPause));
            GameObject speed = Scenes.Add("ButtonSpeedX2", canvas, typeof(Button), typeof(Image), typeof(ButtonSpeedX2));
            Scenes.Add("Value", speed.transform, typeof(Text));
            Scenes.Add("Balance", speed.transform, typeof(Text));
            Host.Set(Scenes.Add("BannerSpeed", canvas, typeof(BannerSpeedMarketController)).GetComponent<BannerSpeedMarketController>(),
                "_prefabBodyMarket", Scenes.Body());
            // The tutorial body needs a Description text; BattleMenu checks its first words.
            GameObject tutorialBody = Scenes.AddPrefab("TutorialBody", null);
            foreach (string text in new[] { "Description", "TimeScale", "Ads" })
            {
                Scenes.AddPrefab(text, tutorialBody.transform, typeof(Text));
            }
            Host.Set(Scenes.Add("BannerTutorial", canvas, typeof(BannerTutorialController)).GetComponent<BannerTutorialController>(),
                "_prefabBodyTutorialBanner", tutorialBody);
            GameObject cursor = Scenes.AddPrefab("Cursor", null, typeof(Image), typeof(MoveObject));
            // Speed 100 sets how far the tutorial cursor moves per second, which bounds the
            // position the menu test expects after 0.3 s.
            cursor.GetComponent<MoveObject>().speed = 100;
            Host.Set(Scenes.Add("Tutorial", canvas, typeof(TutorialController)).GetComponent<TutorialController>(), "_cursorPrefab", cursor);

            // The final panel's children are named Coin, Header, Statistic, Achievements,
            // ButtonDouble and ButtonExit; the end-of-battle tests find each one by name.
            GameObject final = Scenes.Add("FinalPanel", canvas, typeof(FinalController));
            Scenes.Add("Coin", final.transform, typeof(Text));
            GameObject header = Scenes.Add("Header", final.transform, typeof(Header));
            Scenes.Add("Title", header.transform, typeof(Text));
            Scenes.Add("Total", header.transform, typeof(Text));
            GameObject statistic = Scenes.Add("Statistic", final.transform, typeof(StatisticPanel));
            Scenes.Add("Labels", statistic.transform, typeof(Text));
            Scenes.Add("Values", statistic.transform, typeof(Text));
            GameObject item = Scenes.AddPrefab("AchievementSmall", null, typeof(Image), typeof(Button), typeof(AchievementItem));
            Scenes.AddPrefab("Icon", item.transform, typeof(Image));
            Scenes.AddPrefab("Count", Scenes.AddPrefab("Badge", item.transform, typeof(Image)).transform, typeof(Text));
            Host.Set(Scenes.Add("Achievements", final.transform, typeof(OpenAchievementController)).GetComponent<OpenAchievementController>(),
                "_achievementSmallPrefab", item);
            Scenes.Add("Text", Scenes.Add("ButtonDouble", final.transform, typeof(Button), typeof(Image)).transform, typeof(Text));
            Scenes.Add("Text", Scenes.Add("ButtonExit", final.transform, typeof(Button), typeof(Image)).transform, typeof(Text));
        }

        private static void Base(string name, float x)
        {
            GameObject target = Scenes.Add(name, null);
            target.transform.position = new Vector3(x, 0, 0);
            // Each flag gets its own new Material in m_Material, so the colour set on one base
            // never shows on the other.
            Host.Set(Scenes.Add("Flag", target.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>(), "m_Material", new Material());
        }

        /// <summary>
        /// Each unit of infoUnits as a prefab: a "Unit"-tagged collider, the character with its
        /// ragdoll spine, a melee or throwing controller, and an animator whose "Attack" clip calls
        /// the controller's hit (RunPunch) or release (RunShell) half-way.
        /// </summary>
        private static void RegisterUnits()
        {
            GameObject explosion = Scenes.AddPrefab("Explosion", null, typeof(ParticleSystem), typeof(ParticleSystemMultiplier), typeof(ExplosionPhysicsForce));
            foreach (InitInfoPersonCharacter info in Rentemex.Property.ReadArray<InitInfoPersonCharacter>("infoUnits"))
            {
                GameObject unit = Scenes.AddPrefab(info.name, null, typeof(BoxCollider), typeof(ThirdPersonCharacter));
                unit.tag = "Unit";
                BoxCollider box = unit.GetComponent<BoxCollider>();
                // A 1.8-high box centred at 0.9 puts the collider's bottom at the unit's feet.
                box.center = new Vector3(0, 0.9f, 0);
                box.size = new Vector3(0.8f, 1.8f, 0.8f);
                Host.Set(unit.GetComponent<ThirdPersonCharacter>(), "_middleSpine", Scenes.AddPrefab("Spine", unit.transform, typeof(Rigidbody)).GetComponent<Rigidbody>());
                // A unit whose type is "throw" gets the ranged setup; every other unit gets the
                // melee controller.
                bool thrower = info.type == "throw";
                // The 0.6 s Attack clip fires its event at 0.3 s, half-way through the swing.
                var clip = new AnimationClip { name = "Attack", length = 0.6f, events = new[] { new AnimationEvent { time = 0.3f, functionName = thrower ? "RunShell" : "RunPunch" } } };
                unit.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { clip } };
                if (thrower)
                {
                    GameObject arm = Scenes.AddPrefab("Arm", unit.transform);
                    arm.tag = "ThrowingArm";
                    arm.transform.localPosition = new Vector3(0.5f, 1.2f, 0);
                    // The arm tagged ThrowingArm sits at (0.5, 1.2, 0) from the unit. Only the
                    // unit named Bomber throws bombs; every other thrower throws arrows.
                    Host.Set(unit.AddComponent<AIDistanceController>(), "_shellPrefab", Shell(explosion, info.name == "Bomber"));
                }
                else
                {
                    unit.AddComponent<AIMeleeController>();
                }
                // Units stop one unit of distance short of their destination.
                unit.GetComponent<NavMeshAgent>().stoppingDistance = 1;
                // Registered under "Prefabs/Units/" plus the unit name.
                Host.Register("Prefabs/Units/" + info.name, unit.transform);
            }
        }

        private static GameObject Shell(GameObject explosion, bool bomb)
        {
            GameObject shell = Scenes.AddPrefab(bomb ? "Bomb" : "Arrow", null, typeof(Rigidbody));
            shell.tag = "Shell";
            if (bomb)
            {
                // A bomb gets a sphere collider of radius 0.2 and an effective radius of 2, and
                // spawns the shared explosion prefab. The battle test detects that explosion
                // through its ExplosionPhysicsForce.
                shell.AddComponent<SphereCollider>().radius = 0.2f;
                shell.AddComponent<Bomb>().effectiveRadius = 2;
                Host.Set(shell.GetComponent<Bomb>(), "explosion", explosion);
            }
            else
            {
                shell.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
                shell.AddComponent<Shell>();
            }
            // timeExistence 3 is the lifetime the battle test compares against to tell a hit from
            // a shell that simply expired.
            shell.GetComponent<Shell>().timeExistence = 3;
            return shell;
        }
    }
}
