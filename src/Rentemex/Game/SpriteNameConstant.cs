/*
 * Sprite file names for Resources. RouletteController prefixes TWIST and GOOD with Sprites/ paths
 * and loads them through Resources.Load.
 */
namespace Rentemex.Game
{
    public class SpriteNameConstant
    {
        public const string MARKET = "market";
        public const string NO_ADS = "no_ads";
        public const string MONEY = "money";
        public const string GOOD = "good";
        public const string SETTINGS = "settings";
        public const string ICON = "icon";
        public const string SHARED = "shared";
        public const string BAG = "bag";
        public const string COIN = "coin";
        public const string TWIST = "twist";
    }
}
