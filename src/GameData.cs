/*
 * Keeps the player's progress in a singleton that survives scene loads. On first Awake it loads
 * the level and unit tables. It then restores the saved PlayerAchievement from a JSON string in
 * PlayerPrefs, or starts a new game when there is no save or the save fails to parse. Progress is
 * written back as JSON when the app loses focus and when the live instance is destroyed, and
 * GameInApp.ApplayProduct also calls SaveMyGame. Levels advance through ids 0 to 8 within each
 * group, and world and game completion are broadcast through Messenger.
 */
using Characters.CharacterPerson;
using Rentemex;
using Newtonsoft.Json;
using System;
using UnityEngine;

public class GameData : MonoBehaviour {
    public const int MAX_UNIT_LEVEL = 20;
    public const string COUNT_GAMES = "COUNT_GAMES";
    public const string MY_GAME = "myGame";
    public const string FINAL_GAME = "FINAL_GAME";
    public const string TIME_START_GAME = "TIME_START_GAME";
    public const string TIME_ROULETTE_LAST_RUN = "TIME_ROULETTE_LAST_RUN";
    private static GameData _instance;
    public InitInfoPersonCharacter[] InitInfoPersonsCharacter;
    public InfoLevel[] InfoLevels;
    public PlayerAchievement playerAchievement;

    private PersonCharacter _maxGoodPersonCharacter;
    public readonly ICalculatePersonCharacterService calculatePersonCharacterService = new PersonCharacterService();
    /// <summary>
    /// Number of the last group; FinishLevel treats level 8 of this group as the end of the game.
    /// </summary>
    private int _countAllGroupLevel = 3;

    public int CountAllGroupLevel
    {
        get { return _countAllGroupLevel; }
    }

    public PersonCharacter MaxGoodPersonCharacter
        {
            // Computed on first access and cached; it needs InitInfoPersonsCharacter, which Awake
            // loads.
            get { return _maxGoodPersonCharacter ?? (_maxGoodPersonCharacter = MaxGoodCharacter()); }
        }


        public static GameData Instance {
            get
            {
                return _instance;
            }
        }
	    // Use this for initialization
	    void Awake () {
	        if (_instance == null)
	        {
	            _instance = this;
            }
            else if (_instance != this)
            {
                Destroy(gameObject);
                // Returning here keeps the duplicate from reloading the tables or touching the
                // save.
                return;
            }
            DontDestroyOnLoad(gameObject);

            // The tables are read before the save, so they are loaded on both the new-game path
            // and the restore path.
            InfoLevels = Property.ReadArray<InfoLevel>("infoLevels");
            InitInfoPersonsCharacter = Property.ReadArray<InitInfoPersonCharacter>("infoUnits");

            var json = PlayerPrefs.GetString(MY_GAME);
            if (string.IsNullOrEmpty(json))
            {
                NewGameInit();
                SetStatusGame(0);
                // With no save the game count starts at 0, so the first launch that finds a save
                // stores 1.
                PlayerPrefs.SetInt(COUNT_GAMES, 0);
            }
            else
            {
                // Each launch that finds a save adds one to the count; a stored 3 becomes 4.
                PlayerPrefs.SetInt(COUNT_GAMES, GetCountGames() + 1);
                try {
                    playerAchievement = JsonConvert.DeserializeObject<PlayerAchievement>(json);
                } catch(JsonException e)
                {
                    // When the save cannot be parsed the error is reported and a new game starts.
                    AppMetricaProxy.ReportError(e.Message, e.StackTrace);
                    // Unlike the empty-save path, the finished flag and the game count keep their
                    // current values here.
                    NewGameInit();
                }
            }
	    }

        

        void OnDestroy()
        {
            // A duplicate destroyed in Awake holds no save of its own.
            if (_instance == this)
            {
                SaveMyGame();
            }
        }

        /// <summary>
        /// Every loss of focus writes the current progress, so saving does not rely on OnDestroy
        /// alone.
        /// </summary>
        void OnApplicationFocus(bool hasFocus)
        {
            if (!hasFocus)
            {
                SaveMyGame();
            }
        }

        

        /// <summary>
        /// Инициализация при запуске новой игры
        /// </summary>
        private void NewGameInit()
        {
            // Time.time counts seconds since the current launch, so the stored start is relative
            // to the launch that created the game.
            PlayerPrefs.SetFloat(TIME_START_GAME, Time.time);
            playerAchievement = new PlayerAchievement();
            playerAchievement.InitNewGame(300, 10);
            Store.StorageBetweenScenes.WriteStoreOpenLevelUnit(null);
        }

        public int GetCountGames()
        {
            return PlayerPrefs.GetInt(COUNT_GAMES, 0);
        }

        public void SaveMyGame()
        {
            string json = JsonConvert.SerializeObject(playerAchievement);
            PlayerPrefs.SetString(MY_GAME, json);
        }

        public void AddUnit(int id, int level)
        {
            // Units are matched by idUnit. A match has its level overwritten, even with a lower
            // value. Otherwise the array grows by one and the unit is appended: an openUnits array
            // of length 3 without id 7 becomes length 4, with {7, level} at index 3.
            int index = Array.FindIndex(playerAchievement.openUnits, (unit) => unit.idUnit == id);
            if (index < 0)
            {
                int last = playerAchievement.openUnits.Length;
                Array.Resize(ref playerAchievement.openUnits, last + 1);
                LevelUnit newOpenUnit = new LevelUnit { idUnit = id, level = level };
                playerAchievement.openUnits[last] = newOpenUnit;
            }
            else
            {
                playerAchievement.openUnits[index].level = level;
            }
        }

        public void NextLevel(InfoLevel infoLevel)
        {
            // Only the level currently in progress advances; replaying an earlier level, or
            // passing null, changes nothing.
            if (
                        infoLevel == null ||
                        playerAchievement.currentGroupLevel != infoLevel.group ||
                        playerAchievement.currentNumberLevel != infoLevel.id
                )
            {
                return;
            }

            // Level 8 is the last of a group. The number wraps to 0 and the group rises, and the
            // broadcast carries the group just finished: group 1, level 8 broadcasts 1 and becomes
            // group 2, level 0.
            if (playerAchievement.currentNumberLevel == 8)
            {
                playerAchievement.currentNumberLevel = 0;
                Messenger<int>.Broadcast("GAME_FINISH_WORLD", playerAchievement.currentGroupLevel);
                playerAchievement.currentGroupLevel += 1;
            }
            else
            {
                playerAchievement.currentNumberLevel += 1;
            }
        }

        public void FinishLevel(InfoLevel infoLevel)
        {
            // This fires once, because status 0 means not yet finished and setting 1 blocks later
            // replays of the final level.
            if (infoLevel.group == _countAllGroupLevel && infoLevel.id == 8 && GetStatusGame() == 0)
            {
                Messenger.Broadcast("GAME_FINISH_ALL");
                SetStatusGame(1);
            }
        }

        public int GetStatusGame()
        {
            // An absent key reads as 0, which means not finished.
            return PlayerPrefs.GetInt(FINAL_GAME);
        }

        public void SetStatusGame(int status)
        {
            PlayerPrefs.SetInt(FINAL_GAME, status);
        }

        private PersonCharacter MaxGoodCharacter()
        {
            // Starts from unit 0 at the maximum level, so at least one entry is required. The loop
            // then keeps the best value of each stat across all units: the highest damage and
            // health, and the lowest attack wait and creation time. The result can combine stats
            // from different units, and index 0 is also compared with itself.
            PersonCharacter goodCharacter = calculatePersonCharacterService.CalculatePersonCharacterLevel(InitInfoPersonsCharacter[0], MAX_UNIT_LEVEL);
            for (int i = 0; i < InitInfoPersonsCharacter.Length; i++)
            {
                PersonCharacter personCharacter = calculatePersonCharacterService.CalculatePersonCharacterLevel(InitInfoPersonsCharacter[i], MAX_UNIT_LEVEL);
                goodCharacter.damage = Math.Max(goodCharacter.damage, personCharacter.damage);
                goodCharacter.health = Math.Max(goodCharacter.health, personCharacter.health);
                goodCharacter.waitSecondAttack = Math.Min(goodCharacter.waitSecondAttack, personCharacter.waitSecondAttack);
                // Creation time comes from the init info rather than from the calculated
                // character.
                goodCharacter.timeCreate = Math.Min(goodCharacter.timeCreate, InitInfoPersonsCharacter[i].timeCreate);
            }
            return goodCharacter;
        }

        public float GetTimeStart()
        {
            // With no stored start, the default is the current Time.time, so the elapsed time
            // measured from it is about zero.
            return PlayerPrefs.GetFloat(TIME_START_GAME, Time.time);
        }

        public void SetTimeRouletteLastRun(long time)
        {
            PlayerPrefs.SetString(TIME_ROULETTE_LAST_RUN, time.ToString());
        }

        public long GetTimeRouletteLastRun()
        {
            // The time is stored as a string because PlayerPrefs holds only int, float and string;
            // an absent key parses "0" to 0.
            return long.Parse(PlayerPrefs.GetString(TIME_ROULETTE_LAST_RUN, "0"));
        }

        
}
