/*
 * Keeps one persistent instance that loads achievement definitions from the localized
 * "achievements" property and two saved maps from PlayerPrefs: how many times each achievement has
 * been opened, and running kill totals per enemy unit id. Achievements open by two routes.
 * Messenger events call the OpenAchievement handlers, which record a count of 1, report it to
 * AppMetrica and broadcast the definition. After a battle, CheckOpenCondition folds the kills into
 * the running totals and returns the earned achievements with their counts, without recording
 * them. Both maps are written back to PlayerPrefs as JSON when the app loses focus and when the
 * kept instance is destroyed.
 */
using UI.Achievement;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Battle;
using Rentemex;
using System;
using Newtonsoft.Json;

public class GameAchievement : MonoBehaviour {
    public const string LEVEL_UNIT_MAX = "LEVEL_UNIT_MAX";
    public const string SHARED_GAME = "SHARED_GAME";
    public const string GAME_FINISH_ALL = "GAME_FINISH_ALL";
    public const string GAME_FINISH_WORLD = "GAME_FINISH_WORLD";
    
    public const string OPEN_ACHIEVEMENT = "OPEN_ACHIEVEMENT";
    public const string UNIT_COUNT_KILL = "UNIT_COUNT_KILL";

    /// <summary>
    /// Set by the first Awake and null before then, so reading Instance earlier returns null.
    /// </summary>
    private static GameAchievement _instance;
    public static GameAchievement Instance {
        get {
            return _instance;
        }
    }

    private Dictionary<int, Achievement> _achievements;
    /// <summary>
    /// Achievement id to the total count opened so far; this map is saved under OPEN_ACHIEVEMENT.
    /// </summary>
    private Dictionary<int, int> _mapAchievementToCount;
    /// <summary>
    /// Enemy unit id to kills not yet turned into a kill achievement; CheckKillUnits leaves only
    /// the remainder below the threshold here.
    /// </summary>
    private Dictionary<int, int> _mapUnitIdToCountKill;

    /// <summary>
    /// Cache for Ids, filled on first read.
    /// </summary>
    private int[] _ids;

    void Awake() {
        if (_instance == null) {
            _instance = this;
        } else if (_instance != this) {
            // The duplicate is destroyed before it loads or listens to anything.
            Destroy(gameObject);
            return;
        }
        // Keeps the single instance, with its maps and listeners, alive across scene loads.
        DontDestroyOnLoad(gameObject);

        // Definitions load before the listeners are added, because each handler looks up its
        // definition in _achievements when it broadcasts.
        _achievements = LoadAchievements();
        _mapAchievementToCount = LoadOpenAchievements(OPEN_ACHIEVEMENT);
        _mapUnitIdToCountKill = LoadOpenAchievements(UNIT_COUNT_KILL);
        AddListeners();
    }

    private void AddListeners() {
        Messenger.AddListener(SHARED_GAME, OpenAchievementFriends);
        Messenger.AddListener(LEVEL_UNIT_MAX, OpenAchievementMaster);
        Messenger.AddListener(Market.NoAdsProduct.NO_ADS_UPDATE, OpenAchievementBrother);
        Messenger.AddListener(GAME_FINISH_ALL, OpenAchievementKing);
        Messenger<int>.AddListener(GAME_FINISH_WORLD, OpenAchievementWorld);
    }

    //Загрузка достижений
    private Dictionary<int, Achievement> LoadAchievements() {
        // Reads the array for the current language; Dictionary.Add throws if two entries share an
        // id.
        Achievement[] arrayAchievements = Property.ReadArrayProperty<Achievement>("achievements", Language.Value);
        Dictionary<int, Achievement> dictionaryAchievements = new Dictionary<int, Achievement>();
        for (int i = 0; i < arrayAchievements.Length; i++) {
            dictionaryAchievements.Add(arrayAchievements[i].id, arrayAchievements[i]);
        }
        return dictionaryAchievements;
    }

    private Dictionary<int, int> LoadOpenAchievements(string playerPrefsName) {
        // PlayerPrefs returns an empty string for a missing key, so a first run starts with an
        // empty map instead of deserializing.
        string json = PlayerPrefs.GetString(playerPrefsName);
        if (string.IsNullOrEmpty(json)) {
            return new Dictionary<int, int>();
        }
        return JsonConvert.DeserializeObject<Dictionary<int, int>>(json);
    }

    public AchievementToCount[] CheckOpenCondition(StatisticBattle statisticBattle) {
        // Kills are added to the running totals first, so CheckKillUnits below, which reads only
        // the map, already includes this battle.
        AddStatisticBattle(statisticBattle);

        List<AchievementToCount> openedAchievements = new List<AchievementToCount>();

        // The missed-click check also runs for losses, and on a loss the list is returned
        // unfiltered, so this entry comes back even with a count of 0.
        openedAchievements.Add(CheckMonkeyTest(statisticBattle));

        if (!statisticBattle.IsWin) {
            return openedAchievements.ToArray();
        }


        openedAchievements.Add(CheckBank(statisticBattle));
        openedAchievements.Add(CheckKillUnitsRound(statisticBattle));
        openedAchievements.AddRange(CheckKillUnits());

        // Entries below every threshold carry count 0 and are dropped here.
        return openedAchievements.FindAll(item => item.Count > 0).ToArray();
    }

    private void AddStatisticBattle(StatisticBattle statisticBattle) {
        foreach (var killUnit in statisticBattle.countEnemy) {
            try {
                // A unit id not yet in the map makes the indexer throw, and the catch adds the id
                // with this battle's dead count.
                _mapUnitIdToCountKill[killUnit.Key] += killUnit.Value.CountDead;
            } catch (Exception) {
                _mapUnitIdToCountKill.Add(killUnit.Key, killUnit.Value.CountDead);
            }
        } 
    }

    private void OpenAchievementWorld(int numberWorld) {
        // World n maps to ACHIEVEMENT_ID_SHIFT_WORLD + n, the same ids that UpdateConsistency
        // fills in.
        OpenAchievementAndSendEvent(new AchievementToCount(AchievementIdsConst.ACHIEVEMENT_ID_SHIFT_WORLD + numberWorld, 1));
    }

    private void OpenAchievementKing() {
        OpenAchievementAndSendEvent(new AchievementToCount(AchievementIdsConst.ACHIEVEMENT_ID_RENTEMEX, 1));
    }

    private void OpenAchievementBrother() {
        OpenAchievementAndSendEvent(new AchievementToCount(AchievementIdsConst.ACHIEVEMENT_ID_NO_ADS, 1));
    }

    private void OpenAchievementMaster() {
        OpenAchievementAndSendEvent(new AchievementToCount(AchievementIdsConst.ACHIEVEMENT_ID_MASTER, 1));
    }

    private void OpenAchievementFriends() {
        OpenAchievementAndSendEvent(new AchievementToCount(AchievementIdsConst.ACHIEVEMENT_ID_SHARED, 1));
    }

    private void OpenAchievementAndSendEvent(AchievementToCount achievement) {
        // Records the count, reports it and then broadcasts; the id must exist in _achievements,
        // or the last lookup throws after the count is already recorded.
        OpenedAchievements(achievement);
        AppMetricaSendOpenAchievements(achievement);
        Messenger<Achievement>.Broadcast(GameAchievement.OPEN_ACHIEVEMENT, _achievements[achievement.Id]);
    }

    private AchievementToCount CheckMonkeyTest(StatisticBattle statisticBattle) {
        // Integer division gives one count per full block of missed clicks: with a divisor of 50,
        // 120 missed clicks give 2 and 49 give 0.
        return new AchievementToCount(AchievementIdsConst.ACHIEVEMENT_ID_MONKEY_TEST, statisticBattle.CountMissingClick / AchievementIdsConst.ACHIEVEMENT_VALUE_MONKEY_TEST);
    }

    private AchievementToCount CheckBank(StatisticBattle statisticBattle) {
        // Starts at count 1 with a placeholder id; the branch either sets the id of the highest
        // tier passed or sets the count to zero.
        AchievementToCount achievement = new AchievementToCount(0, 1);
        // Tiers are tested from the largest down with strict greater-than, so at most one bank
        // achievement comes back per battle, and coins equal to a threshold fall to the tier
        // below.
        if (statisticBattle.Coin > AchievementIdsConst.ACHIEVEMENT_VALUE_BIG_BANK) {
            achievement.Id = AchievementIdsConst.ACHIEVEMENT_ID_BIG_BANK;
        } else if (statisticBattle.Coin > AchievementIdsConst.ACHIEVEMENT_VALUE_MEDIUM_BANK) {
            achievement.Id = AchievementIdsConst.ACHIEVEMENT_ID_MEDIUM_BANK;
        } else if (statisticBattle.Coin > AchievementIdsConst.ACHIEVEMENT_VALUE_SMALL_BANK) {
            achievement.Id = AchievementIdsConst.ACHIEVEMENT_ID_SMALL_BANK;
        } else {
            achievement.Count = 0;
        }
        return achievement;
    }

    private AchievementToCount CheckKillUnitsRound(StatisticBattle statisticBattle) {
        AchievementToCount achievement = new AchievementToCount(0, 1);
        // Counts enemy deaths in this battle only, unlike CheckKillUnits, which uses totals across
        // battles; the tiers follow the same highest-first rule as CheckBank.
        int deadUnits = statisticBattle.DeadUnitsEnemy();
        if (deadUnits > AchievementIdsConst.ACHIEVEMENT_VALUE_WAR) {
            achievement.Id = AchievementIdsConst.ACHIEVEMENT_ID_WAR;
        } else if (deadUnits > AchievementIdsConst.ACHIEVEMENT_VALUE_MASSACRE) {
            achievement.Id = AchievementIdsConst.ACHIEVEMENT_ID_MASSACRE;
        } else if (deadUnits > AchievementIdsConst.ACHIEVEMENT_VALUE_ZARUBE) {
            achievement.Id = AchievementIdsConst.ACHIEVEMENT_ID_ZARUBE;
        } else if (deadUnits > AchievementIdsConst.ACHIEVEMENT_VALUE_MEETING) {
            achievement.Id = AchievementIdsConst.ACHIEVEMENT_ID_MEETING;
        } else {
            achievement.Count = 0;
        }
        return achievement;
    }

    private List<AchievementToCount> CheckKillUnits() {
        List<AchievementToCount> openedAchievements = new List<AchievementToCount>();
        // The keys are copied to an array first, so the loop can overwrite values without
        // enumerating the dictionary it changes.
        int[] keys = new int[_mapUnitIdToCountKill.Count];
        _mapUnitIdToCountKill.Keys.CopyTo(keys, 0);
        foreach (int unitId in keys) {
            // With a threshold of 100, 250 stored kills give a count of 2 and leave 50 in the map
            // for later battles.
            int count = _mapUnitIdToCountKill[unitId] / AchievementIdsConst.ACHIEVEMENT_VALUE_KILL_UNIT;
            if (count > 0) {
                // Each unit has its own achievement id, ACHIEVEMENT_ID_SHIFT_UNIT plus the unit
                // id.
                openedAchievements.Add(new AchievementToCount(AchievementIdsConst.ACHIEVEMENT_ID_SHIFT_UNIT + unitId, count));
                _mapUnitIdToCountKill[unitId] = _mapUnitIdToCountKill[unitId] % AchievementIdsConst.ACHIEVEMENT_VALUE_KILL_UNIT;
            }
        }
        return openedAchievements;
    }

    /// <summary>
    /// Adds each count to that id's total and inserts ids seen for the first time; the same id
    /// repeated in one call simply adds up.
    /// </summary>
    public void OpenedAchievements(params AchievementToCount[] achievementIds) {
        for (int i = 0; i < achievementIds.Length; i++) {
            int achievementId = achievementIds[i].Id;
            if (_mapAchievementToCount.ContainsKey(achievementId)) {
                _mapAchievementToCount[achievementId] += achievementIds[i].Count;
            } else {
                _mapAchievementToCount.Add(achievementId, achievementIds[i].Count);
            }
        }
    }
    

    private void OnDestroy() {
        // A duplicate destroyed in Awake loaded nothing, so it must not overwrite the saved maps.
        if (_instance != this) {
            return;
        }
        // Saves before the listeners are removed; until this point or the last focus loss, the
        // maps exist only in memory.
        SaveMyAchievements();
		RemoveListeners();
    }

	void OnApplicationFocus(bool hasFocus) {
		// Saving on focus loss keeps progress if the app is closed from the background without
		// OnDestroy running.
		if (!hasFocus) {
			SaveMyAchievements();
		}
	}

	private void SaveMyAchievements() {
		// A null map is stored as null rather than serialized; after a normal Awake, both maps are
		// non-null.
		PlayerPrefs.SetString(OPEN_ACHIEVEMENT, _mapAchievementToCount == null ? null : JsonConvert.SerializeObject(_mapAchievementToCount));
        PlayerPrefs.SetString(UNIT_COUNT_KILL, _mapUnitIdToCountKill == null ? null : JsonConvert.SerializeObject(_mapUnitIdToCountKill));
    }

	private void RemoveListeners() {
		Messenger.RemoveListener(SHARED_GAME, OpenAchievementFriends);
        Messenger.RemoveListener(LEVEL_UNIT_MAX, OpenAchievementMaster);
        Messenger.RemoveListener(Market.NoAdsProduct.NO_ADS_UPDATE, OpenAchievementBrother);
        Messenger.RemoveListener(GAME_FINISH_ALL, OpenAchievementKing);
        Messenger<int>.RemoveListener(GAME_FINISH_WORLD, OpenAchievementWorld);
    }

    public Achievement GetAchievementById(int achievementId) {
		// Throws KeyNotFoundException for an id that is not among the loaded definitions.
		return _achievements[achievementId];
    }

    public int GetCountAchievementById(int achievementId) {
        // Ids never opened report 0.
        return _mapAchievementToCount.ContainsKey(achievementId) ? _mapAchievementToCount[achievementId] : 0;
    }

    public int[] Ids {
        get {
            // Built once from the definitions on first read and reused afterwards.
            return _ids ?? (_ids = _achievements.Keys.ToArray());
        }
    }

    private void AppMetricaSendOpenAchievements(params AchievementToCount[] achievementIds) {
        if (achievementIds.Length == 0) {
            return;
        }
        Dictionary<string, object> achievements = new Dictionary<string, object>();
        for (int i = 0; i < achievementIds.Length; i++) {
            // Keys are the ids as strings, so passing the same id twice in one call makes Add
            // throw.
            achievements.Add(achievementIds[i].Id.ToString(), achievementIds[i].Count);
        }
        AppMetricaProxy.ReportEvent("OpenAtchievements", achievements);
    }

    //Проверить целостность достижений
    public void UpdateConsistency() {
        // Fills in achievements whose conditions the saved game already meets but the map lacks,
        // recording counts only, with no AppMetrica event or broadcast.
        int countUnitLvlMax = 0;
        for (int i = 0; i < GameData.Instance.playerAchievement.openUnits.Length; i++) {
            if (GameData.Instance.playerAchievement.openUnits[i].level == GameData.MAX_UNIT_LEVEL) {
                countUnitLvlMax++;
            }
        }
        // Master's count is the number of open units at GameData.MAX_UNIT_LEVEL, so 3 maxed units
        // give 3; it is added only when the id is absent, so an existing count is never raised.
        if (countUnitLvlMax > 0 && !_mapAchievementToCount.ContainsKey(AchievementIdsConst.ACHIEVEMENT_ID_MASTER)) {
            OpenedAchievements(new AchievementToCount(AchievementIdsConst.ACHIEVEMENT_ID_MASTER, countUnitLvlMax));
        }
        if (GameAds.Instance.IsDisableAds() && !_mapAchievementToCount.ContainsKey(AchievementIdsConst.ACHIEVEMENT_ID_NO_ADS)) {
            OpenedAchievements(new AchievementToCount(AchievementIdsConst.ACHIEVEMENT_ID_NO_ADS, 1));
        }
        if (GameData.Instance.GetStatusGame() > 0 && !_mapAchievementToCount.ContainsKey(AchievementIdsConst.ACHIEVEMENT_ID_RENTEMEX)) {
            OpenedAchievements(new AchievementToCount(AchievementIdsConst.ACHIEVEMENT_ID_RENTEMEX, 1));
        }

        // Each world below currentGroupLevel gets its achievement: with currentGroupLevel 3, ids
        // SHIFT_WORLD + 0, + 1 and + 2 are added if they are missing.
        for (int i = 0; i < GameData.Instance.playerAchievement.currentGroupLevel; i++) {
            int achievementId = AchievementIdsConst.ACHIEVEMENT_ID_SHIFT_WORLD + i;
            if (_mapAchievementToCount.ContainsKey(achievementId)) {
                continue;
            }
            OpenedAchievements(new AchievementToCount(achievementId, 1));
        }
    }
}
