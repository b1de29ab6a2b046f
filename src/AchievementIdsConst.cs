/// <summary>
/// Integer constants for achievement ids; several ids have a matching VALUE constant with the same
/// suffix, such as the bank ids 2, 3 and 4 paired with 10000, 50000 and 100000. Because they are
/// const, their values are copied into any code that reads them at build time.
/// </summary>
public sealed class AchievementIdsConst
{
	public const int ACHIEVEMENT_ID_MASTER = 14;

	public const int ACHIEVEMENT_ID_RENTEMEX = 16;

	public const int ACHIEVEMENT_ID_NO_ADS = 15;

	public const int ACHIEVEMENT_ID_SHIFT_WORLD = 10;

	public const int ACHIEVEMENT_ID_SHARED = 5;

	public const int ACHIEVEMENT_ID_BIG_BANK = 4;

	/// <summary>
	/// The three bank values rise with the ids: SMALL 10000, MEDIUM 50000, BIG 100000. War,
	/// massacre, zarube and meeting follow the same pattern, from 50 up to 500.
	/// </summary>
	public const int ACHIEVEMENT_VALUE_BIG_BANK = 100000;

	public const int ACHIEVEMENT_ID_MEDIUM_BANK = 3;

	public const int ACHIEVEMENT_VALUE_MEDIUM_BANK = 50000;

	public const int ACHIEVEMENT_ID_SMALL_BANK = 2;

	public const int ACHIEVEMENT_VALUE_SMALL_BANK = 10000;

	public const int ACHIEVEMENT_ID_WAR = 9;

	public const int ACHIEVEMENT_VALUE_WAR = 500;

	public const int ACHIEVEMENT_ID_MASSACRE = 8;

	public const int ACHIEVEMENT_VALUE_MASSACRE = 200;

	public const int ACHIEVEMENT_ID_ZARUBE = 7;

	public const int ACHIEVEMENT_VALUE_ZARUBE = 100;

	public const int ACHIEVEMENT_ID_MEETING = 6;

	public const int ACHIEVEMENT_VALUE_MEETING = 50;

	/// <summary>
	/// This VALUE constant has no ID constant with the same suffix in this class.
	/// </summary>
	public const int ACHIEVEMENT_VALUE_KILL_UNIT = 200;

	public const int ACHIEVEMENT_ID_SHIFT_UNIT = 100;

	public const int ACHIEVEMENT_ID_MONKEY_TEST = 1;

	public const int ACHIEVEMENT_VALUE_MONKEY_TEST = 10;
}
