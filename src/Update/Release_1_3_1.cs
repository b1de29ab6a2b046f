/*
 * Migration that drops earlier progress: it records Time.time as TIME_START_GAME and returns a
 * fresh PlayerAchievement initialized with 300 and 10.
 */
namespace Update {
    using Rentemex;
    using UnityEngine;

    public class Release_1_3_1 : Version
    {
        public PlayerAchievement Update() {
            PlayerPrefs.SetFloat("TIME_START_GAME", Time.time);
            PlayerAchievement playerAchievement = new PlayerAchievement();
            playerAchievement.InitNewGame(300, 10);
            return playerAchievement;
        }
    }
}
