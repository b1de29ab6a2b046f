/*
 * Runs the migration matching the game version saved in PlayerPrefs, then checks achievements
 * against the result and stores the running version.
 */
namespace Update {
    using Rentemex;
    using System;
    using UnityEngine;

    public class VersionController
    {
        public const string VERSION_GAME = "VERSION_GAME";

        public static void UpdateVersionGame() {
            Version version;
            switch (GetVersionGame()) {
                case "1.3.1":
                    version = new Release_1_3_1();
                    break;
                case "1.4":
                    version = new Release_1_4();
                    break;
                case "1.4.1":
                case "1.4.1.1":
                case "1.4.2":
                case "1.4.2.1":
                    version = new Release_1_4_2_1();
                    break;
                case "1.4.3.1":
                case "1.4.3.2":
                case "1.4.3.3":
                    version = new Release_1_4_3_3();
                    break;
                case "1.4.3.4":
                default:
                    version = new DefaultVersion();
                    break;
            }

            try {
                GameData.Instance.playerAchievement = version.Update();
            } catch (Exception) {
                GameData.Instance.playerAchievement.InitNewGame(300, 10);
            }

            // Runs after the data is replaced, so achievements are filled in from the migrated
            // progress; storing Application.version afterwards makes ChangeVersionGame false until
            // the version changes again.
            GameAchievement.Instance.UpdateConsistency();
            PlayerPrefs.SetString(VERSION_GAME, Application.version);
        }

        public static bool ChangeVersionGame() {
            return !GetVersionGame().Equals(Application.version);
        }

        private static string GetVersionGame() {
            return PlayerPrefs.GetString(VERSION_GAME, string.Empty);
        }

    }
}
