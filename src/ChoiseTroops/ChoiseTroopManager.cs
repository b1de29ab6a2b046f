/*
 * Runs the troop-selection scene. It shows the chosen level's enemy units in one panel and up to
 * three player slots in another, and enables the start button only when every slot holds a unit.
 * Clicking a player slot stores that slot's position and unit id in
 * AllUnitsManager.pairPositionIdUnit and loads the AllUnits scene. On the way back,
 * GetAttachedUnits applies that stored pair to the player's attached units before the slots are
 * built. Messenger listeners added in Awake are removed in OnDestroy, which also saves game data.
 */
using System;
using UI.Buttons;
using UI.Texts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AllUnit;
using Store;

namespace ChoiseTroops
{
    /// <summary>
    /// Менеджер сцены выбора юнитов
    /// </summary>
    public class ChoiseTroopManager : MonoBehaviour
    {
        private InfoLevel _infoLevel;
        /// <summary>
        /// The first access reads the level info from scene storage and caches it in _infoLevel, so
        /// every later access returns the same object.
        /// </summary>
        public InfoLevel InfoLevel { get { return _infoLevel ?? (_infoLevel = StorageBetweenScenes.ReadStoreInfoLevel()); } }   // Данные об уровне с его юнитами
        /// <summary>
        /// Static so the level-selection scene can set it before loading this scene; Awake copies
        /// it onto the first Image found.
        /// </summary>
        public static Sprite Background;    // Изображение фона
        private TextCoin _panelCoin;    // Менеджер отображения монет
        private Button _startGame;  // Кнопка начало игры
        /// <summary>
        /// Slot order matters: OpenSceneAllUnit turns a clicked card into its slot index, and
        /// StartGame stores units in this order.
        /// </summary>
        private SpecialtyCardUnit[] _cardUnits  ;   // Отображение юнитов игрока
        
        void Awake()
        {
            // GetComponentInChildren also checks this object itself, so its own Image is used if
            // it has one.
            GetComponentInChildren<Image>().sprite = Background;
            _panelCoin = FindObjectOfType<TextCoin>();
            _startGame = GameObject.Find("GameButton").GetComponent<Button>();
            Messenger<int>.AddListener(ButtonSurprise.FITST_SHARED, AddBonus);
            Messenger<ButtonBack>.AddListener(ButtonBack.BUTTON_BACK_CLICK, BackChoiseLevel);
            // Player-card clicks arrive through SpecialtyCardUnit's broadcast, not through a
            // direct button reference.
            Messenger<SpecialtyCardUnit>.AddListener(SpecialtyCardUnit.SPECIALTY_CLICK, OpenSceneAllUnit);
        }

        void Start()
        {
            GameMusic.Instance.PlayMenu();
            _panelCoin.ShowCoin();
            var spritesUnit = Resources.LoadAll<Sprite>("Sprites/Units/");
            var panelUnits = GetComponentsInChildren<PanelUnitCards>();
            // Panel index 0 shows the enemy and index 1 the player, following the hierarchy order
            // returned by GetComponentsInChildren.
            panelUnits[0].Init<CardUnit>(GameLabel.Instance.ChoiseTroopsSceneLabel.titleEnemy, spritesUnit, InfoLevel.units);
            // GetAttachedUnits applies any pending AllUnits selection first, so the slots show the
            // updated choice.
            _cardUnits = panelUnits[1].Init<SpecialtyCardUnit>(GameLabel.Instance.ChoiseTroopsSceneLabel.titlePlayer, spritesUnit, GetAttachedUnits());
            _startGame.onClick.AddListener(StartGame);
            // With zero slots, TrueForAll returns true, so the button becomes interactable.
            _startGame.interactable = CheckedSetUnits();
        }

        void OnDestroy()
        {
            GameData.Instance.SaveMyGame();
            Messenger<int>.RemoveListener(ButtonSurprise.FITST_SHARED, AddBonus);
            Messenger<ButtonBack>.RemoveListener(ButtonBack.BUTTON_BACK_CLICK, BackChoiseLevel);
            Messenger<SpecialtyCardUnit>.RemoveListener(SpecialtyCardUnit.SPECIALTY_CLICK, OpenSceneAllUnit);
        }
        /// <summary>
        /// Проверка заполнения юнитами текущего игрока
        /// </summary>
        private bool CheckedSetUnits()
        {
            // Id 0 marks an empty slot; ids [3, 0, 5] give false, and [3, 4, 5] give true.
            return Array.TrueForAll(_cardUnits, card => card.LevelUnit.idUnit > 0);
        }
        /// <summary>
        /// Получить прикрепленных юнитов из памяти игры и сцены выбора юнитов
        /// </summary>
        private LevelUnit[] GetAttachedUnits()
        {
            SelectedUnitInAllUnitsScene();
            // The slot count is the number of open units capped at three: 2 open units give 2
            // slots, 7 give 3.
            var lenAttachedUnit = Math.Min(GameData.Instance.playerAchievement.openUnits.Length, 3);
            var levelUnits = new LevelUnit[lenAttachedUnit];
            for (var i = 0; i < lenAttachedUnit; i++)
            {
                // Slots beyond the saved attached ids become empty slots with id 0 and level 0.
                if (i < GameData.Instance.playerAchievement.attachedIdUnits.Length) // limited len list
                {
                    levelUnits[i] = GetLevelUnitOfPlayerOpenUnit(GameData.Instance.playerAchievement.attachedIdUnits[i]);
                }
                else // default value
                {
                    levelUnits[i] = new LevelUnit() { idUnit = 0, level = 0 };
                }
            }
            return levelUnits;
        }

        /// <summary>
        /// Юнит выбранный во время перехода между сценами AllUnits и сценой ChoiseTroops 
        /// </summary>
        private void SelectedUnitInAllUnitsScene()
        {
            // The pair is null after arriving from level selection; Value holds the unit id and
            // Key the slot position, and a Value below 1 leaves the saved slots unchanged.
            if (AllUnitsManager.pairPositionIdUnit == null || AllUnitsManager.pairPositionIdUnit.Value < 1)
            {
                return; // Нет изменения
            }
            GameData.Instance.playerAchievement.AttachedUnit(AllUnitsManager.pairPositionIdUnit.Value, AllUnitsManager.pairPositionIdUnit.Key);
            // Cleared so that the same selection is not applied again on a later visit.
            AllUnitsManager.pairPositionIdUnit = null;
        }
        /// <summary>
        /// Взять тип юнита с помощью id типа
        /// </summary>
        /// <param name="idUnit"></param>
        private LevelUnit GetLevelUnitOfPlayerOpenUnit(int idUnit)
        {
            // Ids of 0 or below skip the search and give an empty slot.
            return idUnit > 0 ? Array.Find(GameData.Instance.playerAchievement.openUnits, levelUnit => levelUnit.idUnit == idUnit) : new LevelUnit() { idUnit = 0, level = 0 };
        }
        /// <summary>
        /// Выделенный монеты
        /// </summary>
        /// <param name="bonus">Кол-во монет</param>
        private void AddBonus(int bonus)
        {
            GameSound.Instance.PlayCoin();
            GameData.Instance.playerAchievement.AddCoin(bonus);
            // Saved straight away so the coins are kept even if the scene is left without starting
            // a level.
            GameData.Instance.SaveMyGame();
            _panelCoin.ShowCoin();
        }
        /// <summary>
        /// Начало уровня
        /// </summary>
        private void StartGame()
        {
            GameSound.Instance.PlayButton();
            // _infoLevel has already been filled by the InfoLevel getter during Start.
            StorageBetweenScenes.WriteStoreInfoLevel(_infoLevel);
            // The units are stored in slot order, so the level receives them as placed.
            StorageBetweenScenes.WriteStoreLevelUnits(Array.ConvertAll(_cardUnits, card => card.LevelUnit));
            SceneManager.LoadScene(_infoLevel.map);
        }

        /// <summary>
        /// Возврат к сцене выбора уровня
        /// </summary>
        private void BackChoiseLevel(ButtonBack buttonBack)
        {
            // Stored units are cleared before returning to level selection.
            StorageBetweenScenes.WriteStoreLevelUnits(null);
            SceneManager.LoadScene("ChoiseLevel");
        }
        private void OpenSceneAllUnit(SpecialtyCardUnit specialtyCard)
        {
            // The clicked card itself, not one with the same unit id (two empty slots share id 0).
            var position = Array.FindIndex(_cardUnits, card => card == specialtyCard);
            // Key is the clicked slot's index and Value its current unit id;
            // SelectedUnitInAllUnitsScene reads this pair back when the scene loads again.
            AllUnitsManager.pairPositionIdUnit = new Pair<int, int>(position, specialtyCard.LevelUnit.idUnit);
            SceneManager.LoadScene("AllUnits");
        }
    }
}
