/// <summary>
/// String constants for analytics reporting, grouped by prefix: EVENT_ constants are event names,
/// PROPERTY_ constants are parameter keys, and VALUE_ constants are parameter values. A PROPERTY_
/// constant placed just after an EVENT_ constant, often inside its own region, appears to belong to
/// that event. Callers get only the string values, so renaming a constant changes nothing they
/// send, while editing a string changes the text they pass on. The regions only fold code in the
/// editor and have no effect at run time.
/// </summary>
public class AppMetricaEvetsConst
	{
		public const string PROPERTY_TIME = "Time";
		/// <summary>
		/// The key text is spelled exactly as written here, and any lookup must match it character
		/// for character.
		/// </summary>
		public const string PROPERTY_SCENCE = "Scence";

		#region Property

		public const string PROPERTY_OPEN_GROUP_LEVEL = "OpenGroupGame";
		public const string PROPERTY_CURRENT_GROUP_LEVEL = "CurrentGroupGame";
		public const string PROPERTY_COUNT_RUN_GAME = "CountRunGame";
		public const string PROPERTY_COIN = "Coin";
		public const string PROPERTY_STAT_UNITS_PLAYER = "StatUnitsPlayer";
		public const string PROPERTY_STAT_UNITS_ENEMY = "StatUnitsEnemy";

		#endregion

		#region Event

		public const string EVENT_READ_INFO_VERSION = "ReadInfoVersion";
		/// <summary>
		/// A key and two values kept inside the event group; either VALUE_ string can be stored
		/// under StatusGame.
		/// </summary>
		public const string PROPERTY_STATUS_GAME = "StatusGame";
		public const string VALUE_UPGRADE_GAME = "UpgradeGame";
		public const string VALUE_NEW_GAME = "NewGame";

		public const string EVENT_RATE_GAME = "RateGame";
		public const string PROPERTY_RATE_GAME = "Rate";

		public const string EVENT_SHARED_GAME = "SharedGame";

		public const string EVENT_SURPRISE_SHARED = "SurpriceShared";

		/// <summary>
		/// Despite the EVENT_ prefix, these two strings are the short texts "On" and "Off".
		/// </summary>
		public const string EVENT_ON_SPEED_BUTTON = "On";
		public const string EVENT_OFF_SPEED_BUTTON = "Off";

		public const string EVENT_FINAL_SCENCE_FIRST = "FinalSceneFirst";
		#region Property
		public const string PROPERTY_UNITS_LEVELS = "UnitsLevels";
		#endregion

		public const string EVENT_PAUSE_GAME = "PauseGame";
		#region Property
		public const string PROPERTY_STATUS_PAUSE = "Status";
		#endregion
		public const string EVENT_REFRASH_TIP = "RefreshTip";
		public const string EVENT_SHOW_INFO_UNIT_FIRST = "ShowInfoFirst";
		public const string EVENT_SHOW_INFO_UNIT_SECOND = "ShowInfoSecond";
		#region Property
		public const string PROPERTY_UNIT = "Unit";
		#endregion

		public const string EVENT_ADS = "ADS";
		#region Property
		public const string PROPERTY_JACKPOT = "Jackpot";
		#endregion

		/// <summary>
		/// Holds a {0} placeholder, so it has to go through string.Format before use; for example,
		/// string.Format(EVENT_UPGRADE_UNIT, "Tank") gives "UnitLevelUp Tank".
		/// </summary>
		public const string EVENT_UPGRADE_UNIT = "UnitLevelUp {0}";
		#region Property
		public const string PROPERTY_UNIT_LEVEL = "Level";
		#endregion
		public const string EVENT_RESIZE_MATRX = "ResizeMatr";
		#region Property
		public const string PROPERTY_NEW_SIZE_MATR = "NewSize";
		#endregion
		/// <summary>
		/// Like the upgrade event, these three names carry a {0} slot, so each battle outcome can
		/// be formatted into a separate event name per argument.
		/// </summary>
		public const string EVENT_WIN_BATTLE = "Win {0}";
		public const string EVENT_LOSE_BATTLE = "Lose {0}";
		public const string EVENT_EXIT_BATTLE = "Exit {0}";
		#region Property
		public const string PROPERTY_MAX_UNIT = "MaxUnits";
		#endregion
		public const string EVENT_OPEN_MARKET = "OpenMarket";
		#region Property
		/// <summary>
		/// Two back-to-back Property regions hold one key each; they could share a region with no
		/// change in behaviour.
		/// </summary>
		public const string PROPERTY_SPEED_X2 = "CurrentSpeedX2";
		#endregion
		#region Property
		public const string PROPERTY_NO_ADS = "NoAds";
		#endregion

		public const string EVENT_BUY = "BuyProduct";

		public const string EVENT_OPEN_PANEL_NO_ADS = "OpentPanelNoAds";
		#region Property
		public const string PROPERTY_PARENT_PANEL = "ParentPanel";
		#endregion
		public const string EVENT_BUY_NO_ADS = "ClickBuyNoAds";
		public const string EVENT_OPEN_SPEED_BANNER = "BannerSpeedOpen";
		public const string EVENT_CLOSE_SPEED_BANNER = "BannerSpeedClose";
		public const string EVENT_OPEN_MONEY_BANNER = "BannerMoneyOpen";
		public const string EVENT_CLOSE_MONEY_BANNER = "BannerMoneyClose";
		public const string EVENT_OPEN_PREMIUM_BANNER = "BannerPremiumOpen";
		public const string EVENT_OPEN_TUTORIAL_BANNER = "BannerTutorialOpen";
		public const string EVENT_CLOSE_TUTORIAL_BANNER = "BannerTutorialClose";
		public const string EVENT_TUTORIAL_STEPS = "Tutorial";
		#region Property
		public const string PROPERTY_TUTORIAL_STEPS = "Steps";
		#endregion
		public const string EVENT_KILL_TIME_WAIT_TWIST = "KillTimeWaitTwist";
		public const string EVENT_SPIN_ROULETTE = "SpinRoulette";
		public const string EVENT_OPEN_SCENE_TWIST = "OpenSceneTwist";
		public const string EVENT_OPEN_SCENE_ACHIEVEMENT = "OpenSceneAtchievement";
		public const string EVENT_OPEN_ACHIEVEMENT = "OpenAtchievements";
		public const string EVENT_INVALID_RECEIPT = "InvalidReceipt";
		#region Property
		public const string PROPERTY_PRODUCT_ID = "ProductId";
		#endregion
		public const string EVENT_DAMAGE_SHOW = "DamageShow";
		#region Property
		/// <summary>
		/// The key text itself contains a slash, so it is a single literal "On/Off" and not two
		/// choices.
		/// </summary>
		public const string PROPERTY_DAMAGE_SHOW = "On/Off";
		#endregion
		#endregion
	}
