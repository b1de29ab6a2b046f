/*
 * Fills the unit information screen. Init builds one Information for every character definition in
 * GameData, all at the given unit's level, with the icon found by name, and then shows that unit.
 * SetUnit runs from Init and from each PANEL_UNIT_CLICK. It finds the unit's Information and
 * computes its stats at the given level. It fills the header, four bar panels, two text panels and
 * the list of units with a positive defence value. Finally it broadcasts CHANGE_INFORMATION. Init
 * must run before any click, because SetUnit searches _informations.
 */
using InformationOfHero.Panel;
using UnityEngine;
using UnityEngine.UI;

namespace InformationOfHero.Controller
{
    public class InformationController : MonoBehaviour
    {
        public const string CHANGE_INFORMATION = "CHANGE_INFORMATION";

        private PanelHeader _panelHeader;

        private PanelImages _panelEnemys;

        private PanelSlider _panelAttack;

        private PanelSlider _panelHealth;

        private PanelSlider _panelWait;

        private PanelSlider _panelTimeCreate;

        private PanelText _panelTypeAttack;

        private PanelText _panelDescription;

        void Awake()
        {
            GetComponentInChildren<Image>().sprite = ChoiseTroops.ChoiseTroopManager.Background;

            _panelHeader = GetComponentInChildren<PanelHeader>();

            _panelEnemys = GetComponentInChildren<PanelImages>();

            var panelSliders = GetComponentsInChildren<PanelSlider>();

            // The bars are taken in hierarchy order as attack, health, wait and creation time, so
            // reordering child panels swaps their meaning.
            _panelAttack = panelSliders[0];

            _panelHealth = panelSliders[1];

            _panelWait = panelSliders[2];

            _panelTimeCreate = panelSliders[3];

            var panelTexts = GetComponentsInChildren<PanelText>();

            // Likewise the first text panel is the attack type and the second the description.
            _panelTypeAttack = panelTexts[0];

            _panelDescription = panelTexts[1];
            Messenger<LevelUnit>.AddListener(PanelUnit.PANEL_UNIT_CLICK, SetUnit);

        }

        void OnDestroy()
        {
            Messenger<LevelUnit>.RemoveListener(PanelUnit.PANEL_UNIT_CLICK, SetUnit);
        }

        private Information[] _informations;

        void Start()
        {
            InitLabel();
        }

        void InitLabel()
        {
            GameObject.Find("Characters").GetComponent<Text>().text =
                GameLabel.Instance.InfoUnitSceneLabel.characteristicsLabel;

            _panelEnemys.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.dominationkLabel);

            _panelAttack.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.attackLabel);

            _panelHealth.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.healthkLabel);

            _panelWait.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.waitLabel);

            _panelTimeCreate.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.timeSpankLabel);

            _panelTypeAttack.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.typeAttackLabel);

            _panelDescription.SetTitle(GameLabel.Instance.InfoUnitSceneLabel.descriptionLabel);
        }

        public void Init(LevelUnit initLevelUnit)
        {
            var icons = Resources.LoadAll<Sprite>("Sprites/Units/");

            _informations = new Information[GameData.Instance.InitInfoPersonsCharacter.Length];

            for (var index = 0; index < _informations.Length; index++)
            {
                var initInfoPersonCharacter = GameData.Instance.InitInfoPersonsCharacter[index];

                var icon = System.Array.Find(icons, sprite => sprite.name.Equals(initInfoPersonCharacter.name));

                // Every entry carries initLevelUnit.level, so an icon clicked in the defence list
                // opens that unit at the same level.
                var levelUnit = new LevelUnit {idUnit = initInfoPersonCharacter.id, level = initLevelUnit.level};

                _informations[index] = new Information(levelUnit, initInfoPersonCharacter, icon);
            }

            SetUnit(initLevelUnit);
        }

        private void SetUnit(LevelUnit levelUnit)
        {
            var max = GameData.Instance.MaxGoodPersonCharacter;

            // levelUnit.idUnit must match a character loaded in Init, or information is null.
            var information = System.Array.Find(_informations, info => info.LevelUnit.idUnit == levelUnit.idUnit);

            var currentPerson = GameData.Instance.calculatePersonCharacterService.CalculatePersonCharacterLevel(information.InitInfoPersonCharacter, levelUnit.level);

            _panelHeader.Init(information, GameLabel.Instance.UnitDescriptions[currentPerson.id].name);

            // Bars are scaled against GameData's MaxGoodPersonCharacter; damage 30 against a max
            // of 60 gives size 0.5 and the text "30".
            _panelAttack.SetValue((float)currentPerson.damage / max.damage, currentPerson.damage);

            _panelHealth.SetValue((float)currentPerson.health / max.health, currentPerson.health);

            // Wait and creation time are inverted, max over current, so a shorter time fills more
            // of the bar; the current value must not be zero.
            _panelWait.SetValue(max.waitSecondAttack / currentPerson.waitSecondAttack,
                currentPerson.waitSecondAttack, "F2");

            _panelTimeCreate.SetValue(max.timeCreate / currentPerson.timeCreate,
                currentPerson.timeCreate, "F2");

            _panelTypeAttack.SetValue(GameLabel.Instance.UnitTypes[currentPerson.type]);

            _panelDescription.SetValue(GameLabel.Instance.UnitDescriptions[currentPerson.id].description);

            var informationsDefenses = new System.Collections.Generic.List<Information>();

            // Only defences with a positive value are listed, in the order of
            // currentPerson.defences; PanelUnits shows at most its fixed slot count.
            foreach (var defence in currentPerson.defences)
            {
                if (defence.defence > 0)
                {
                    informationsDefenses.Add(System.Array.Find(_informations, info => info.LevelUnit.idUnit == defence.id));
                }
            }

            _panelEnemys.SetValue(informationsDefenses);
            
            // InformationOfHeroManager reacts by reporting analytics and switching the model.
            Messenger<Information>.Broadcast(CHANGE_INFORMATION, information);
        }
    }
}
