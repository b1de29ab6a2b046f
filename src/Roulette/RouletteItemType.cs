/*
 * The kinds of roulette item an entry reports through GetType.
 */
namespace Roulette
{
	public enum RouletteItemType
	{
		SPEED,
		CONST_COIN,
		PERCENT_COIN
	}
}
