/*
 * Serializable dialog text: a title, a body and button captions.
 */
namespace UI.Model {
    using System;
     
    [Serializable]
    public class DialogLabel
    {
        public string title;
        public string body;
        public string[] buttons;
        
    }
}
