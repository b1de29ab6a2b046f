/*
 * Migrates the save stored under "myGame" by reading it into the older field layout and building a
 * new PlayerAchievement from it. Coins go through AddCoin, units and level position are copied as
 * they are, and the old float speed list is reduced to the single speed_x2 value.
 */
namespace Update {
    using Rentemex;
    using Newtonsoft.Json;
    using System;
    using UnityEngine;

    public class Release_1_4 : Version
    {
        public PlayerAchievement Update() {
            string stringData = PlayerPrefs.GetString("myGame");
            OldPlayerAchievement oldPlayerAchievement = JsonConvert.DeserializeObject<OldPlayerAchievement>(stringData);
            return oldPlayerAchievement.GetNewVersion();
        }

        [Serializable]
        private class OldPlayerAchievement
        {
            public int Coin;
            public LevelUnit[] openUnits;
            public int[] attachedIdUnits;
            public int currentGroupLevel;
            public int currentNumberLevel;
            public Pair<float, int>[] speeds;

            public PlayerAchievement GetNewVersion() {
                PlayerAchievement playerAchievement = new PlayerAchievement();
                playerAchievement.AddCoin(this.Coin);
                playerAchievement.openUnits = this.openUnits;
                playerAchievement.attachedIdUnits = this.attachedIdUnits;
                playerAchievement.currentGroupLevel = this.currentGroupLevel;
                playerAchievement.currentNumberLevel = this.currentNumberLevel;

                if (this.speeds != null) {
                    for (int i = 0; i < this.speeds.Length; i++) {
                        // Speeds are floats, so they are scaled by 10 and rounded before
                        // comparing: 1.5 becomes 15 and 2.0 becomes 20, which avoids exact float
                        // equality.
                        int intSpeed = Mathf.RoundToInt(this.speeds[i].Key * 10);
                        // A 15 entry sets -1 and ends the loop, so it wins over any 20 entry; a 20
                        // entry copies its Value, and a later 20 entry would overwrite it.
                        if (intSpeed == 15) {
                            playerAchievement.speed_x2 = -1;
                            break;
                        }
                        else if (intSpeed == 20) {
                            playerAchievement.speed_x2 = this.speeds[i].Value;
                        }
                    }
                } else {
                    // A save with no speeds gets speed_x2 set to 10, as in Release_1_4_2_1.
                    playerAchievement.speed_x2 = 10;
                }
                return playerAchievement;
            }
        }

    }
}
