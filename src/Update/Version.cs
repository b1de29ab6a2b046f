/*
 * Performs an update and returns the resulting PlayerAchievement.
 */
namespace Update
{
	public interface Version
	{
		Rentemex.PlayerAchievement Update ();
	}
}
