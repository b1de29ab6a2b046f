/*
 * Bundles a unit id and level with its character definition and icon; InformationController builds
 * these, and the panels and the CHANGE_INFORMATION listeners read them.
 */
using UnityEngine;

namespace InformationOfHero
{
    public class Information
    {
        public Information(LevelUnit levelUnit, InitInfoPersonCharacter initInfoPersonCharacter, Sprite icon)
        {
            LevelUnit = levelUnit;
            
            InitInfoPersonCharacter = initInfoPersonCharacter;
            
            Icon = icon;
        }

        public Sprite Icon { get; private set; }

        public LevelUnit LevelUnit { get; private set; }

        public InitInfoPersonCharacter InitInfoPersonCharacter { get; private set; }
    }
}
