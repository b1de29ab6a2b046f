/*
 * Serializable tutorial strings: title, description, timeScale and ads texts, and a button
 * caption.
 */
namespace UI.Model {
    using System;

    [Serializable]
    public class TutorialLabel
    {
        public string title;
        public string description;
        public string timeScale;
        public string ads;
        public string button;
    }
}
