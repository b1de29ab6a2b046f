/*
 * Migration that returns the current player data unchanged.
 */
namespace Update {
    using Rentemex;
    public class DefaultVersion : Version
    {
        public PlayerAchievement Update() {
            return GameData.Instance.playerAchievement;
        }
    }
}
