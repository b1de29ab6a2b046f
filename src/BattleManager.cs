/*
 * Runs one battle scene from start to exit. Start reads the level and player units stored between
 * scenes and initialises UnitManager, then UIManager with its player prefabs. Only then does it
 * subscribe unit creation, selection and death messages, which OnDestroy removes. BATTLE_END opens
 * the final panel and, after a win, handles the reward-video button. FINAL_PANEL_CLICK_EXIT
 * applies progress and coins and loads level selection, while BACK_FROM_BATTLE returns to troop
 * selection. Both exits send analytics events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battle;
using Battle.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleManager : MonoBehaviour
{
    public const int MISS_LAYER = 10;

    private InfoLevel _infoLevel;
    /// <summary>
    /// Read lazily from scene storage on first access. Exit and AppMetricaSend use the backing
    /// fields directly, so they rely on Start having touched both properties.
    /// </summary>
    public InfoLevel InfoLevel { get { return _infoLevel ?? (_infoLevel = Store.StorageBetweenScenes.ReadStoreInfoLevel()); } }

    private LevelUnit[] _inputPlayerUnits;
    public LevelUnit[] InputPlayerUnits
    { get { return _inputPlayerUnits ?? (_inputPlayerUnits = Store.StorageBetweenScenes.ReadStoreLevelUnits()); } }

    private UIManager _uiManager;
    private UnitManager _unitManager;

    private void Awake()
    {
        _uiManager = (UIManager)FindObjectOfType(typeof(UIManager));
        _unitManager = (UnitManager)FindObjectOfType(typeof(UnitManager));
        
        // Keeps the screen awake during the battle; OnDestroy restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Messenger.AddListener("BACK_FROM_BATTLE", Back);
        Messenger<bool>.AddListener("BATTLE_END", BattleEnd);
        Messenger.AddListener(ProgressBarController.PROGRESS_BAR_REPEAT_SELECT, OnUselessAction);
    }

    private void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Messenger.RemoveListener("BACK_FROM_BATTLE", Back);
        Messenger<int>.RemoveListener(ProgressBarController.PROGRESS_BAR_DONE, _unitManager.CreatePlayerUnit);
        Messenger<int>.RemoveListener(ProgressBarController.PROGRESS_BAR_SWITH, _unitManager.SelectPlayerUnit);
        Messenger<Characters.Controller.IUnitController>.RemoveListener("DEATH_ENEMY_UNIT",_uiManager.UnitDeath);
        Messenger.RemoveListener("FINAL_PANEL_CLICK_EXIT", Exit);
        Messenger<bool>.RemoveListener("BATTLE_END", BattleEnd);
        Messenger.RemoveListener(ProgressBarController.PROGRESS_BAR_REPEAT_SELECT, OnUselessAction);
    }

    void Start () {
	    GetStatisticBattle().StartBattle();
        // Target1 and Target2 must exist in the scene; otherwise Find returns null and .transform
        // throws.
        var target1 = GameObject.Find("Target1").transform;
        var target2 = GameObject.Find("Target2").transform;
        _unitManager.Init(InfoLevel, InputPlayerUnits, target1, target2);
        _uiManager.Init(_unitManager.GetPrefabPlayerUnits());
	    // Subscribed after both Inits, so bar events reach an initialised UnitManager.
	    Messenger<int>.AddListener(ProgressBarController.PROGRESS_BAR_DONE, _unitManager.CreatePlayerUnit);
        Messenger<int>.AddListener(ProgressBarController.PROGRESS_BAR_SWITH, _unitManager.SelectPlayerUnit);
        Messenger<Characters.Controller.IUnitController>.AddListener("DEATH_ENEMY_UNIT",_uiManager.UnitDeath);
        Messenger.AddListener("FINAL_PANEL_CLICK_EXIT", Exit);
        GameMusic.Instance.PlayBattle();
    }

    //событие на конец боя
    private void BattleEnd(bool isWin)
    {
        GetStatisticBattle().StopBattle();
        // Coin stores the raw points, before the win or video multipliers.
        GetStatisticBattle().Coin = _uiManager.GetPoint();
        _uiManager.OpenFinalPanel(isWin);
        if (!isWin) return;
        // With ads disabled the reward is already doubled (_keffFullVideo starts at 1), so the
        // button is hidden. Otherwise the coroutine shows it once a video is ready.
        if (GameAds.Instance.IsDisableAds())
        {
            _uiManager.HideButtonUpgradeGain();
        }
        else
        {
            StartCoroutine(_uiManager.UpdateShowUpgradeGain());
        }
    }

    //выход из боя назад к выбору юнитов
    private void Back()
    {
        GameSound.Instance.PlayLoser();
        GetStatisticBattle().StopBattle();
        AppMetricaSend("Exit {0}");
        SceneManager.LoadScene("ChoiseTroops", LoadSceneMode.Single);
    }

    //выход из боя
    private void Exit()
    {
        GameSound.Instance.PlayCoin();
        if (_unitManager.IsWinner())
        {
            //обновление параметров игрока
            GameData.Instance.FinishLevel(_infoLevel);
            GameData.Instance.NextLevel(_infoLevel);
            // The boss unit is unlocked only if it has a positive id and is not already open. Its
            // level is two below the boss's and at least 1, e.g. boss level 5 gives 3 and level 2
            // gives 1.
            if (_infoLevel.boss.idUnit > 0 && !Array.Exists(GameData.Instance.playerAchievement.openUnits,
                    unit => unit.idUnit == _infoLevel.boss.idUnit))
            {
                var levelUnitBossUpgrade= new LevelUnit
                {
                    idUnit = _infoLevel.boss.idUnit,
                    level = Math.Max(_infoLevel.boss.level - 2, 1)
                };
                Store.StorageBetweenScenes.WriteStoreOpenLevelUnit(levelUnitBossUpgrade);
                GameData.Instance.AddUnit(levelUnitBossUpgrade.idUnit, levelUnitBossUpgrade.level);
            }
        }
        AppMetricaSend(_unitManager.IsWinner() ? "Win {0}" : "Lose {0}");
        // Coins are credited with the multiplied reward, which is 0 after a loss. The stored level
        // is cleared before returning to level selection.
        GameData.Instance.playerAchievement.AddCoin(_uiManager.GetCoinWinner());
        GameData.Instance.SaveMyGame();
        Store.StorageBetweenScenes.WriteStoreInfoLevel(null);
        SceneManager.LoadScene("ChoiseLevel", LoadSceneMode.Single);
    }

    public bool AdsIsFullVideo()
    {
        return _uiManager.IsFullVideo();
    }
    public StatisticBattle GetStatisticBattle()
    {
        return _unitManager.GetStatisticBattle();
    }

    private void AppMetricaSend(string eventString)
    {
        var levels = new Dictionary<string, object>();
        // Keys are "id " plus the unit id, so two input units with the same id make Add throw.
        for (int i = 0; i < _inputPlayerUnits.Length; i++)
        {
            levels.Add("id " + _inputPlayerUnits[i].idUnit, "lvl " + _inputPlayerUnits[i].level);
        }
        // The {0} in eventString is replaced by the level's group level.
        string EVENT = string.Format(eventString, _infoLevel.GetGroupLevel());
        Dictionary<string, object> parametrs = new Dictionary<string, object>();
        parametrs.Add("Scence", _infoLevel.map);
        parametrs.Add("MaxUnits", GetStatisticBattle().GetMaxUnitInScence());
        parametrs.Add("Jackpot", _uiManager.GetPoint());
        parametrs.Add("Time", Intervals.Instance.GetTimeInterval((int)GetStatisticBattle().TimeBattle));
        parametrs.Add("StatUnitsPlayer", GetStatisticBattle().GetCountPlayerStr());
        parametrs.Add("StatUnitsEnemy", GetStatisticBattle().GetCountEnemyStr());
        parametrs.Add("UnitsLevels", levels);
        AppMetricaProxy.ReportEvent(EVENT, parametrs);
    }
    
    public void OnUselessAction()
    {
        GetStatisticBattle().IncrementCountMissingClick();
    }
}
