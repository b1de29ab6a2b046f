using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Starts the game as example/ does, in a PlayerPrefs folder of the test's own.</summary>
    public static class World
    {
        public static string NewSaveFolder()
        {
            return Directory.CreateTempSubdirectory("game-test").FullName;
        }

        /// <summary>
        /// A new program run: the stand-in reset, the game's statics as a new process has them, and
        /// the given scene builder (the start scene's by default).
        /// </summary>
        public static void Reset(string saves, Action<string> scenes = null)
        {
            Host.Echo = false;
            Host.Reset(saves);
            AppMetrica.Events.Clear();
            AppMetrica.Errors.Clear();
            LocalNotification.Scheduled.Clear();
            LocalNotification.Cancelled.Clear();
            AllUnit.AllUnitsManager.pairPositionIdUnit = new Pair<int, int>(0, 0);
            InformationOfHero.InformationOfHeroManager.CurrentLevelUnit = new LevelUnit { idUnit = 1, level = 1 };
            InformationOfHero.InformationOfHeroManager.PrevScene = "AllUnits";
            ChoiseTroops.ChoiseTroopManager.Background = null;
            Market.MarketController.indexStartTab = 0;
            Roulette.RouletteFortuneController.isNotAutoTransfer = false;
            Roulette.RouletteFortuneController.sceneParent = "ChoiseLevel";
            typeof(RatePanel).GetField("_isBack", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Host.SceneBuilder = scenes ?? (name =>
            {
                if (name == "Start")
                {
                    Scenes.Start();
                }
            });
        }

        /// <summary>A new program run that loads its first scene and runs one frame.</summary>
        public static void Start(string saves, Action<string> scenes = null, string scene = "Start")
        {
            Reset(saves, scenes);
            Host.Load(scene);
            Host.Step();
        }
    }
}
