/*
 * Serializable labels for the first-start and new-version messages, each a title and body, plus a
 * button caption.
 */
namespace UI.Model {
    using System;

    [Serializable]
    public class ChangeVersion
    {
        public Base firstStartGame;
        public Base newVersionGame;
        public string buttonGood;

        [Serializable]
        public class Base
        {
            public string title;
            public string body;
        }
    }
}
