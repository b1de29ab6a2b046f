/*
 * Serializable labels for the final panel and the credits lines.
 */
namespace UI.Model {
    using System;

    [Serializable]
    public class FinalSceneLabel
    {
        public string finalPanelHeader;
        public string finalPanelBody;
        public string titrHeader;
        public string[] titrBody;
    }
}
