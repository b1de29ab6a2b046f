/*
 * Cancels the local notification with BlockTwist's id and returns the current data unchanged; a
 * failed cancel is only logged, so the migration still succeeds.
 */
namespace Update {
    using Rentemex;
    using System;
    using UnityEngine;

    public class Release_1_4_3_3 : Version
    {
        public PlayerAchievement Update() {
            try {
                LocalNotification.CancelNotification(Roulette.BlockTwist.NOTIFICATION_ID);
            } catch(Exception e) {
                Debug.Log("Release_1_4_3_3 update error: " + e.Message);
            }
            return GameData.Instance.playerAchievement;
        }
    }
}
