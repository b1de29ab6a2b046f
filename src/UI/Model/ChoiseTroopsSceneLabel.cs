/*
 * Serializable label strings for the troop selection scene.
 */
namespace UI.Model {
    using System;

    [Serializable]
    public class ChoiseTroopsSceneLabel
    {
        public string titleEnemy;
        public string titlePlayer;
        public string labelPick;
    }
}
