/*
 * Level-selection panel that shows one group of nine level buttons at a time, with the group title
 * and banner. Init restores the last viewed group from PlayerPrefs and limits it to unlocked
 * groups. It jumps to the newest group when progress has grown since the last visit. Switching
 * groups fades the active elements out through ShiftAlphaColorImage, which reports on
 * "ALPHA_SHIFT". Once every element has reported, the group content is swapped and the elements
 * fade back in, and the arrow buttons reappear after the fade-in ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using UnityEngine.SceneManagement;
using System.Linq;

public class LevelPanelController : MonoBehaviour
{
    public const string SELECT_INDEX_GROUP_LEVELS = "SELECT_INDEX_GROUP_LEVELS";
    public const string CURRENT_INDEX_GROUP_LEVELS = "CURRENT_INDEX_GROUP_LEVELS";
    private Transform _groupLevels;
    private int _selectIndexLevelGroup;
    private Button _nextGroupLevelsButton;
    private Button _prevGroupLevelsButton;
    /// <summary>
    /// Nine buttons, found in Init by the names Level1 to Level9.
    /// </summary>
    private readonly ButtonLevel[] _buttonLevels = new ButtonLevel[9];
    private Text _titleLevel;
    private Image _bannerLevel;
    [SerializeField] private Sprite[] _bacgroundLevels;
    /// <summary>
    /// Holds the elements whose current fade has not yet reported; a fade phase ends when this set
    /// becomes empty.
    /// </summary>
    private HashSet<GameObject> _visibilitingObjects;   // Object, что бы не было колизий показа элементов
    private ShiftAlphaColorImage[] _shiftAlphaColorObjects; // Все объекты для скрытия/показа , которые включины в группу объектов _visibilitingObjects
    /// <summary>
    /// False while idle and during fade-out, true during fade-in; it flips each time a phase ends.
    /// </summary>
    private bool _alphaDirection;   // Направление показа элементов уровней
    [Range(0.000000000000000000000000000000000000000000001f, 1f)]
    [SerializeField] private float _speedAlphaBacground = 0.02f;    // Скорость изменения прозрачности у фонового объекта
    [Range(0.000000000000000000000000000000000000000000001f, 1f)]
    [SerializeField] private float _speedAlphaElements = 0.03f; // Скорость изменения прозрачности у элементов уровня

    void Awake()
    {
        _visibilitingObjects = new HashSet<GameObject>();
        Messenger<GameObject>.AddListener("ALPHA_SHIFT", ShiftAlphaColorObjectEnd);
    }

    void OnDestroy()
    {
        Messenger<GameObject>.RemoveListener("ALPHA_SHIFT", ShiftAlphaColorObjectEnd);
        // Remembers the viewed group for the next visit; Init reads it back.
        PlayerPrefs.SetInt(SELECT_INDEX_GROUP_LEVELS, _selectIndexLevelGroup);
    }

    /// <summary>
    /// Инициализация UI элементов уровня
    /// </summary>
    public void Init()
    {
        GameMusic.Instance.PlayMenu();
        // PlayerPrefs returns 0 when the key has never been set.
        _selectIndexLevelGroup = PlayerPrefs.GetInt(SELECT_INDEX_GROUP_LEVELS);
        for (var i = 0; i < _buttonLevels.Length; i++)
        {
            _buttonLevels[i] = GameObject.Find("Level" + (i + 1)).GetComponent<ButtonLevel>();
        }
        _groupLevels = GameObject.Find("LevelGroup").transform;
        _prevGroupLevelsButton = GameObject.Find("LeftButton").GetComponent<Button>();
        _nextGroupLevelsButton = GameObject.Find("RightButton").GetComponent<Button>();
        _titleLevel = GameObject.Find("TitleLevel").GetComponent<Text>();
        _bannerLevel = (_titleLevel.transform.parent).GetComponent<Image>();
        _nextGroupLevelsButton.onClick.AddListener(NextGroupLevels);
        _prevGroupLevelsButton.onClick.AddListener(PrevGroupLevels);

        // Инициализация данных об отображаеммых элементов уровня (кол-во открытых уровня)
        if (_selectIndexLevelGroup > GameData.Instance.playerAchievement.currentGroupLevel)
        {
            // Prevents opening on a group beyond the one currently unlocked.
            _selectIndexLevelGroup = GameData.Instance.playerAchievement.currentGroupLevel;
        }
        // Обновление индекса группы уровней при любом увеличении группы
        if (PlayerPrefs.GetInt(CURRENT_INDEX_GROUP_LEVELS, 0) < GameData.Instance.playerAchievement.currentGroupLevel)
        {
            // Progress has reached a higher group since the last record, so the newest group is
            // shown, capped by CountAllGroupLevel.
            _selectIndexLevelGroup = GameData.Instance.playerAchievement.currentGroupLevel;
            if (_selectIndexLevelGroup > GameData.Instance.CountAllGroupLevel)
            {
                _selectIndexLevelGroup = GameData.Instance.CountAllGroupLevel;
            }
        }
        // Recording the current group makes the jump happen only once for each increase.
        PlayerPrefs.SetInt(CURRENT_INDEX_GROUP_LEVELS, GameData.Instance.playerAchievement.currentGroupLevel);
        _shiftAlphaColorObjects = GetComponentsInChildren<ShiftAlphaColorImage>();
        for (var i = 0; i < _shiftAlphaColorObjects.Length; i++)
        {
            // The panel's own background fades at its own speed, while child elements use the
            // element speed.
            _shiftAlphaColorObjects[i].speed = _shiftAlphaColorObjects[i].gameObject == gameObject ? _speedAlphaBacground : _speedAlphaElements;
        }
        // Earlier groups pass 9, which enables all buttons; the current group opens buttons up to
        // currentNumberLevel.
        SetGroupLevels(_selectIndexLevelGroup, _selectIndexLevelGroup < GameData.Instance.playerAchievement.currentGroupLevel ? 9 : GameData.Instance.playerAchievement.currentNumberLevel);
    }

    #region Инициализация частных уровней и заголовка уровня
    /// <summary>
    /// Событие окончания изменения прозрачности у объектов уровня
    /// </summary>
    private void ShiftAlphaColorObjectEnd(GameObject movingObject)
    {
        // Reports from objects outside the current phase, or from objects already counted, are
        // ignored.
        if (_visibilitingObjects.Contains(movingObject))
        {
            _visibilitingObjects.Remove(movingObject);
            if (_visibilitingObjects.Count == 0)
            {
                if (!_alphaDirection)
                {
                    // Example with current group 2 and level 4: group 1 gives 9 and opens every
                    // button, group 2 opens buttons 0 to 4, and group 3 gives -1 and opens none.
                    int currentLevel = _selectIndexLevelGroup < GameData.Instance.playerAchievement.currentGroupLevel ? 9 :
                        _selectIndexLevelGroup == GameData.Instance.playerAchievement.currentGroupLevel ? GameData.Instance.playerAchievement.currentNumberLevel : -1;
                    SetGroupLevels(_selectIndexLevelGroup, currentLevel);
                    // Passes true, which starts the fade-in of the new content.
                    AnimationGroupLevels(!_alphaDirection);
                }
                else
                {
                    SetActiveGroupButton(true);
                }
                _alphaDirection = !_alphaDirection;
            }
        }
    }

    private void SetActiveGroupButton(bool active)
    {
        _nextGroupLevelsButton.gameObject.SetActive(active);
        _prevGroupLevelsButton.gameObject.SetActive(active);
    }

    private void NextGroupLevels()
    {
        GameSound.Instance.PlayButton();
        _selectIndexLevelGroup++;
        // _alphaDirection is false whenever the arrows are visible, so this starts a fade-out; the
        // arrows hide until the cycle ends.
        AnimationGroupLevels(_alphaDirection);
    }
    private void PrevGroupLevels()
    {
        GameSound.Instance.PlayButton();
        _selectIndexLevelGroup--;
        AnimationGroupLevels(_alphaDirection);
    }
    /// <summary>
    /// Запуск анимации показа новой группы уровней
    /// </summary>
    /// <param name="direction"></param>
    private void AnimationGroupLevels(bool direction)
    {
        for (var i = 0; i < _shiftAlphaColorObjects.Length; i++)
        {
            // Inactive objects would never report, so only active ones join the phase.
            if (_shiftAlphaColorObjects[i].gameObject.activeSelf)
            {
                // Added before StartShiftAlpha because an element already at its target reports at
                // once, inside that call.
                _visibilitingObjects.Add(_shiftAlphaColorObjects[i].gameObject);
                _shiftAlphaColorObjects[i].StartShiftAlpha(direction);
            }
        }
        SetActiveGroupButton(false);
    }
    /// <summary>
    /// Установка названия группы уровней, открытые уровни группы
    /// </summary>
    /// <param name="numberGroup">Номер группы уровней</param>
    /// <param name="currentLevel">Номер открытого уровня</param>
    private void SetGroupLevels(int numberGroup, int currentLevel)
    {
        // The group number is stored as the LevelGroup object's name.
        _groupLevels.name = numberGroup.ToString();
        for (var i = 0; i < _buttonLevels.Length; i++)
        {
            // Buttons are indexed from zero: 9 enables all of them and -1 enables none.
            _buttonLevels[i].SetInteractable(i <= currentLevel);
        }
        // numberGroup indexes both LevelGroups and _bacgroundLevels, so each group needs an entry
        // in each array.
        _titleLevel.text = GameLabel.Instance.LevelGroups[numberGroup];
        _bannerLevel.sprite = _bacgroundLevels[numberGroup];
        // Next is disabled on the last group and Prev on the first.
        _nextGroupLevelsButton.interactable = numberGroup < GameLabel.Instance.LevelGroups.Length - 1;
        _prevGroupLevelsButton.interactable = numberGroup > 0;
    }
    #endregion

    public void OnClickLevel(Transform levelButton)
    {
        GameSound.Instance.PlayButton();
        // Buttons are named "LevelN", and Substring(5) takes the part after "Level": "Level3"
        // gives 3, which becomes id 2.
        var numberLevel = Int32.Parse(levelButton.name.Substring(5)) - 1;
        Store.StorageBetweenScenes.WriteStoreInfoLevel(Array.Find(GameData.Instance.InfoLevels, level => level.group == _selectIndexLevelGroup && level.id == numberLevel));
        // The banner of the chosen group becomes the troop scene's background.
        ChoiseTroops.ChoiseTroopManager.Background = _bannerLevel.sprite;
        SceneManager.LoadScene("ChoiseTroops");
    }



}
