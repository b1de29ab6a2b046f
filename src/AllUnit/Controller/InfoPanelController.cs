/*
 * Shows the selected unit's stats and offers upgrade, info and select buttons. Awake binds child
 * widgets by their order in the hierarchy, and Start writes the localized labels. The manager
 * calls Init on a card click or after an upgrade; Init derives the unit's stats for its level and
 * fills the sliders, the attack type and the price. Each button becomes a Messenger broadcast that
 * the manager handles: upgrade after the coins are paid, info to open the hero scene, and select
 * to return to troop choice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Characters.CharacterPerson;
using InformationOfHero.Panel;

namespace AllUnit.Controller
{
    public class InfoPanelController : MonoBehaviour
    {
        public const string UPGRADE_UNIT = "UPGRADE_UNIT";
        public const string NO_MONEY_FOR_UPGRADE_UNIT = "NO_MONEY_FOR_UPGRADE_UNIT";
        public const string INFO_UNIT = "INFO_UNIT";
        public const string SELECT_UNIT = "SELECT_UNIT";

        private Text _title;
        private Button _buttonUpgrade;
        private Text _price;

        private PersonCharacter _personCharacter;
        private InitInfoPersonCharacter _initInfoPersonCharacter;
        private LevelUnit _levelUnit;

        private PanelSlider _panelAttack;
        private PanelSlider _panelHealth;
        private PanelSlider _panelTimeCreate;
        private PanelText _panelTypeAttack;

        private Text _characteristicsLabel;

        private Button _buttonInfo;
        private Button _buttonSelect;

        private readonly ICalculatePersonCharacterService _personCharacterService = new PersonCharacterService();

        private void Awake()
        {
            // Widgets are taken by index in hierarchy order, so reordering the children reassigns
            // them. The first Text is the title and the second is the characteristics label.
            Text[] texts = GetComponentsInChildren<Text>();
            _title = texts[0];
            _characteristicsLabel = texts[1];

            PanelSlider[] panelSliders = GetComponentsInChildren<PanelSlider>();
            _panelAttack = panelSliders[0];
            _panelHealth = panelSliders[1];
            _panelTimeCreate = panelSliders[2];
            _panelTypeAttack = GetComponentInChildren<PanelText>();

            // The buttons come in this order: upgrade, info, select.
            Button[] buttons = GetComponentsInChildren<Button>();
            _buttonUpgrade = buttons[0];
            _buttonInfo = buttons[1];
            _buttonSelect = buttons[2];

            _buttonUpgrade.onClick.AddListener(ClickUpgradeUnit);
            _buttonInfo.onClick.AddListener(ClickInfoUnit);
            _buttonSelect.onClick.AddListener(ClickSelectUnit);

            // The first Text under the upgrade button shows the price; InitLabel writes the button
            // caption into the second.
            _price = _buttonUpgrade.GetComponentInChildren<Text>();
        }

        private void Start()
        {
            InitLabel();
        }

        private void InitLabel()
        {
            _panelAttack.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.attackLabel);
            _panelHealth.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.healthkLabel);
            _panelTimeCreate.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.timeSpankLabel);
            _panelTypeAttack.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.typeAttackLabel);

            _characteristicsLabel.text = GameLabel.Instance.InfoUnitSceneLabel.characteristicsLabel;

            _buttonUpgrade.GetComponentsInChildren<Text>()[1].text = GameLabel.Instance.InfoUnitSceneLabel.buttonUpgrade;
            _buttonInfo.GetComponentInChildren<Text>().text = GameLabel.Instance.InfoUnitSceneLabel.buttonInfo;
            _buttonSelect.GetComponentInChildren<Text>().text = GameLabel.Instance.InfoUnitSceneLabel.buttonSelect;
            // Hides the panel until Init has set a unit.
            gameObject.SetActive(_personCharacter != null);
        }
        private void ClickSelectUnit()
        {
            GameSound.Instance.PlayButton();
            Messenger<LevelUnit>.Broadcast(SELECT_UNIT, _levelUnit);
        }
        private void ClickInfoUnit()
        {
            GameSound.Instance.PlayButton();
            Messenger<PersonCharacter>.Broadcast(INFO_UNIT, _personCharacter);
        }
        private void ClickUpgradeUnit()
        {
            // Coins are taken here, before the broadcast, and the manager only raises the level.
            // Without enough coins, only NO_MONEY_FOR_UPGRADE_UNIT is sent and nothing else
            // changes.
            if (GameData.Instance.playerAchievement.Coin >= _personCharacter.price)
            {
                GameSound.Instance.PlayCoin();
                GameData.Instance.playerAchievement.AddCoin(-_personCharacter.price);
                Messenger<InitInfoPersonCharacter, LevelUnit>.Broadcast(UPGRADE_UNIT, _initInfoPersonCharacter, _levelUnit);
            }
            else
            {
                Messenger.Broadcast(NO_MONEY_FOR_UPGRADE_UNIT);
            }

        }

        public void Init(InitInfoPersonCharacter initInfoPersonCharacter, LevelUnit levelUnit)
        {
            // A locked unit at level 0 hides the panel and returns early, so the previous unit's
            // fields are kept.
            gameObject.SetActive(levelUnit.level > 0);
            if (!gameObject.active)
            {
                return;
            }

            // The service derives the stats and the price for this level.
            _personCharacter = _personCharacterService.CalculatePersonCharacterLevel(initInfoPersonCharacter, levelUnit.level);
            _initInfoPersonCharacter = initInfoPersonCharacter;
            _levelUnit = levelUnit;
            SetValue(_personCharacter);
        }

        private void SetValue(PersonCharacter personCharacter)
        {
            _title.text = GameLabel.Instance.UnitDescriptions[personCharacter.id].name;
            PersonCharacter maxValuePersonCharacter = GameData.Instance.MaxGoodPersonCharacter;
            // Each bar shows a fraction of GameData.MaxGoodPersonCharacter. The Single cast makes
            // the ratio a floating-point division; for example, damage 30 against a maximum of 60
            // fills 0.5.
            _panelAttack.SetValue((Single)personCharacter.damage / maxValuePersonCharacter.damage, personCharacter.damage, "F0");
            _panelHealth.SetValue((Single)personCharacter.health / maxValuePersonCharacter.health, personCharacter.health, "F0");
            // Creation time is inverted, the maximum over the unit's own value, so a shorter time
            // fills more. For example, 2 over 4 fills 0.5 and 2 over 2 fills 1.
            _panelTimeCreate.SetValue(maxValuePersonCharacter.timeCreate / personCharacter.timeCreate, personCharacter.timeCreate, "F2");

            _panelTypeAttack.SetValue(GameLabel.Instance.UnitTypes[personCharacter.type]);
            _price.text = personCharacter.price.ToString("N0");
            RefreshButton();
        }

        public void RefreshButton()
        {
            // With no unit shown, the lifted comparison against null is false and the button is
            // disabled. Otherwise the button is enabled while the level is below MAX_UNIT_LEVEL.
            _buttonUpgrade.interactable = GameData.MAX_UNIT_LEVEL > _personCharacter?.level;
        }
    }
}
