/*
 * Coordinates the scene where the player browses, upgrades and picks a unit. Awake finds its
 * collaborators if they are not set in the Inspector, then subscribes to Messenger events. A card
 * click arrives as ALL_UNIT_CLICK_UNIT, and ClickUnit records the unit id and fills the info
 * panel; the panel's buttons come back here as upgrade, info or select events, and the back button
 * as a back event. The chosen id lives in the static pairPositionIdUnit, which outlives scene
 * loads, and Start keeps a copy so that going back can undo a choice. The scene is left by loading
 * either ChoiseTroops or InformationOfHero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI.Texts;
using UI.Buttons;
using AllUnit.Controller;
using UnityEngine.SceneManagement;

namespace AllUnit
{
    public class AllUnitsManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so it keeps its value across scene loads. Value holds the selected unit id, and
        /// 0 or less means there is nothing to preselect in Start.
        /// </summary>
        public static Pair<int, int> pairPositionIdUnit = new Pair<int, int>(0, 0);
        /// <summary>
        /// Snapshot taken in Start before any click; NoSelectUnit writes it back to discard any
        /// selection made during this visit.
        /// </summary>
        private Pair<int, int> _oldPairPositionIdUnit;

        [SerializeField]
        private AllUnitController _allUnitController;
        [SerializeField]
        private InfoPanelController _infoPanelController;
        [SerializeField]
        private TextCoin _textCoin;

        private void Awake()
        {
            if (_allUnitController == null)
            {
                _allUnitController = GameObject.FindObjectOfType<AllUnitController>();
            }
            if (_infoPanelController == null)
            {
                _infoPanelController = GameObject.FindObjectOfType<InfoPanelController>();
            }
            if(_textCoin == null)
            {
                _textCoin = GameObject.FindObjectOfType<TextCoin>();
            }
            // Takes the background chosen by the troop choice manager and puts it on the first
            // Image found on this object or its children.
            GetComponentInChildren<Image>().sprite = ChoiseTroops.ChoiseTroopManager.Background;
            // Clicking this button leaves for the troop choice scene and keeps the current
            // selection, the same way SELECT_UNIT does.
            GameObject.Find("ButtonSelect").GetComponent<Button>().onClick.AddListener(CloseScene);
            // Each subscription here has a matching RemoveListener in OnDestroy. The string keys
            // must equal the broadcasters' constants, such as
            // AllUnitController.ALL_UNIT_CLICK_UNIT and InfoPanelController.UPGRADE_UNIT.
            Messenger<InitInfoPersonCharacter, LevelUnit>.AddListener("ALL_UNIT_CLICK_UNIT", ClickUnit);
            Messenger<InitInfoPersonCharacter, LevelUnit>.AddListener("UPGRADE_UNIT", UpgradeUnit);
            Messenger<PersonCharacter>.AddListener("INFO_UNIT", OpenSceneInfoUnit);
            Messenger<LevelUnit>.AddListener("SELECT_UNIT", SelectUnit);
            Messenger<ButtonBack>.AddListener("BUTTON_BACK_CLICK", NoSelectUnit);
            Messenger<int>.AddListener("FITST_SHARED", AddBonus);
        }

        private void SelectUnit(LevelUnit obj)
        {
            CloseScene();
        }
        private void NoSelectUnit(ButtonBack buttonBack)
        {
            // Restores the id held at Start, so backing out drops any card clicked during this
            // visit.
            pairPositionIdUnit = _oldPairPositionIdUnit;
            CloseScene();
        }

        private void CloseScene()
        {
            SceneManager.LoadScene("ChoiseTroops");
        }
        private void ClickUnit(InitInfoPersonCharacter initInfo, LevelUnit levelUnit)
        {
            pairPositionIdUnit.Value = levelUnit.idUnit;
            _infoPanelController.Init(initInfo, levelUnit);
        }

        private void Start()
        {
            // A new Pair, so later writes to pairPositionIdUnit.Value do not reach the snapshot.
            _oldPairPositionIdUnit = new Pair<int, int>(pairPositionIdUnit.Key, pairPositionIdUnit.Value);
            _textCoin.ShowCoin();
            // An id of 0 or less selects nothing. SetDefaultUnit searches the cards that
            // AllUnitController builds in its own Start, so it finds a card only once those cards
            // exist.
            if (pairPositionIdUnit.Value > 0)
            {
                _allUnitController.SetDefaultUnit(pairPositionIdUnit.Value);
            }
        }

        /// <summary>
        /// levelUnit is the instance held by the card and the panel, so the increment shows in all
        /// of them. Coins were already taken in InfoPanelController. The level must go up before
        /// Init, so the panel shows the new stats and price.
        /// </summary>
        private void UpgradeUnit(InitInfoPersonCharacter initInfoPersonCharacter, LevelUnit levelUnit)
        {
            levelUnit.level++;
            // Tests for equality, so the event fires only on the upgrade that reaches the cap.
            if(levelUnit.level == GameData.MAX_UNIT_LEVEL)
            {
                Messenger.Broadcast("LEVEL_UNIT_MAX");
            }
            _textCoin.ShowCoin();
            _infoPanelController.Init(initInfoPersonCharacter, levelUnit);
            _allUnitController.UpdateCard(levelUnit);
            AppMetricaUpgradeUnitSend(levelUnit);
        }

        private void OpenSceneInfoUnit(PersonCharacter personCharacter)
        {
            // A new LevelUnit copies the id and level, so the info scene gets its own object and
            // not the card's.
            InformationOfHero.InformationOfHeroManager.CurrentLevelUnit = new LevelUnit
            {
                idUnit = personCharacter.id,
                level = personCharacter.level
            };
            AppMetricaOpenInfoSend(InformationOfHero.InformationOfHeroManager.CurrentLevelUnit);
            InformationOfHero.InformationOfHeroManager.PrevScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene("InformationOfHero");
        }

        /// <summary>
        /// Removes the six Messenger listeners added in Awake, so the handlers of a destroyed
        /// manager are not called after the scene unloads.
        /// </summary>
        private void OnDestroy()
        {
            Messenger<InitInfoPersonCharacter, LevelUnit>.RemoveListener("ALL_UNIT_CLICK_UNIT", ClickUnit);
            Messenger<InitInfoPersonCharacter, LevelUnit>.RemoveListener("UPGRADE_UNIT", UpgradeUnit);
            Messenger<PersonCharacter>.RemoveListener("INFO_UNIT", OpenSceneInfoUnit);
            Messenger<ButtonBack>.RemoveListener("BUTTON_BACK_CLICK", NoSelectUnit);
            Messenger<LevelUnit>.RemoveListener("SELECT_UNIT", SelectUnit);
            Messenger<int>.RemoveListener("FITST_SHARED", AddBonus);
        }

        /// <summary>
        /// Handles FITST_SHARED. It credits the bonus coins, then refreshes the coin text and the
        /// upgrade button.
        /// </summary>
        private void AddBonus(int bonus)
        {
            GameSound.Instance.PlayCoin();
            GameData.Instance.playerAchievement.AddCoin(bonus);
            _textCoin.ShowCoin();
            _infoPanelController.RefreshButton();
        }

        private void AppMetricaOpenInfoSend(LevelUnit currentLevelUnit)
        {
            string strEvent = "ShowInfoFirst";
            // Unit is a one-entry map from id to level, both as text. For example, unit 3 at level
            // 2 gives {"id 3": "lvl 2"}.
            Dictionary<string, object> eventJson = new Dictionary<string, object>
        {
            {"Unit", new Dictionary<string,string>
                {{"id " + currentLevelUnit.idUnit, "lvl " + currentLevelUnit.level}}
            },
            { "OpenGroupGame", GameData.Instance.playerAchievement.GetGroupLevel()},
            { "CountRunGame", GameData.Instance.GetCountGames()}
        };


            AppMetricaProxy.ReportEvent(strEvent, eventJson);
        }

        private void AppMetricaUpgradeUnitSend(LevelUnit levelUnit)
        {
            // The unit id is part of the event name, so id 5 reports as "UnitLevelUp 5". Level is
            // the value after the increment, and Coin is the balance after the price was taken.
            string strEvent = string.Format("UnitLevelUp {0}", levelUnit.idUnit);
            Dictionary<string, object> eventJson = new Dictionary<string, object>
        {
            { "Level", levelUnit.level },
            { "OpenGroupGame", GameData.Instance.playerAchievement.GetGroupLevel()},
            { "Coin", GameData.Instance.playerAchievement.Coin}
        };

            AppMetricaProxy.ReportEvent(strEvent, eventJson);
        }

    }
}
