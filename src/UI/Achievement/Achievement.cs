/*
 * Serializable achievement record; icon names a sprite under Sprites/Achievement.
 */
using System;

namespace UI.Achievement
{
    [Serializable]
    public class Achievement
    {
        public int id;
        public string icon;
        public string title;
        public string description;
    }
}
