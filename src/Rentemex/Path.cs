/*
 * Holds folder prefixes, each ending in a slash so a file name can be appended directly. Property
 * prepends CONFIGURATIONS to every config path it passes to Resources.Load.
 */
namespace Rentemex
{
    public class Path
    {
        public const string CONFIGURATIONS = "Configurations/";

        public const string SPRITES = "Sprites/";
        public const string SPRITES_UNIT = "Sprites/Units/";
        public const string SPRITES_MENU = "Sprites/Menu/";
        public const string SPRITES_MARKET = "Sprites/Market/";
        public const string SPRITES_UNIT_BATTLE = "Sprites/BattleUnits/";
        public const string SPRITES_MODAL = "Sprites/Modal/";

        public const string CHARACTER = "Character/";
        public const string CHARACTER_MATERIALS = "Character/Materials/";
        public const string CHARACTER_ANIMATORS = "Character/Animator/";

        public const string PREFABS_UNITS = "Prefabs/Units/";

        public const string MUSICS = "Musics/";

        /// <summary>
        /// ACHIEVEMENT lies inside the sprites folder, like the SPRITES_ entries.
        /// </summary>
        public const string ACHIEVEMENT = "Sprites/Achievement/";
    }
}
