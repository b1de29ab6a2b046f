/*
 * The three things a market product can be for.
 */
namespace Market
{
	public enum ProductTarget
	{
		MONEY,
		SPEED_X2,
		NO_ADS
	}
}
