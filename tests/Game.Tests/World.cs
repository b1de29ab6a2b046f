using System.IO;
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

        public static void Start(string saves)
        {
            Host.Echo = false;
            Host.Reset(saves);
            AppMetrica.Events.Clear();
            Host.SceneBuilder = name =>
            {
                if (name == "Start")
                {
                    Scenes.Start();
                }
            };
            Host.Load("Start");
            Host.Step();
        }
    }
}
