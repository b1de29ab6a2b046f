/*
 * Migrates the "myGame" save from the layout whose speed list already uses integer keys. Coins are
 * copied through AddCoin, units and level position are copied directly, and speed_x2 is derived
 * from the speeds.
 */
namespace Update {
    using Rentemex;
    using Newtonsoft.Json;
    using System;
    using UnityEngine;

    public class Release_1_4_2_1 : Version
    {
        public PlayerAchievement Update() {
            string stringData = PlayerPrefs.GetString("myGame");
            OldPlayerAchievement oldPlayerAchievement = JsonConvert.DeserializeObject<OldPlayerAchievement>(stringData);
            return oldPlayerAchievement.GetNewVersion();
        }

        [Serializable]
        private class OldPlayerAchievement {
            public int Coin;
            public LevelUnit[] openUnits;
            public int[] attachedIdUnits;
            public int currentGroupLevel;
            public int currentNumberLevel;
            public Pair<int, int>[] speeds;

            public PlayerAchievement GetNewVersion() {
                PlayerAchievement playerAchievement = new PlayerAchievement();
                playerAchievement.AddCoin(Coin);
                playerAchievement.openUnits = openUnits;
                playerAchievement.attachedIdUnits = attachedIdUnits;
                playerAchievement.currentGroupLevel = currentGroupLevel;
                playerAchievement.currentNumberLevel = currentNumberLevel;
                if (speeds != null) {
                    for (int i = 0; i < speeds.Length; i++) {
                        // Keys are compared as integers with no rounding; as in Release_1_4, a 15
                        // entry sets -1 and stops the loop, while a 20 entry copies its Value.
                        if (speeds[i].Key == 15) {
                            playerAchievement.speed_x2 = -1;
                            break;
                        } else if (speeds[i].Key == 20) {
                            playerAchievement.speed_x2 = speeds[i].Value;
                        }
                    }
                } else {
                    // A save without a speed list gets speed_x2 of 10, which is nonzero, so
                    // TutorialController includes the double-speed button.
                    playerAchievement.speed_x2 = 10;
                }

                return playerAchievement;
            }
        }

    }
}
