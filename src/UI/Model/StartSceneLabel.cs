/*
 * Serializable start scene strings: title, play button and loading text.
 */
namespace UI.Model {
    using System;

    [Serializable]
    public class StartSceneLabel
    {
        public string title;
        public string buttonPlay;
        public string loading;
    }
}
