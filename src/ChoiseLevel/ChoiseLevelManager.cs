/*
 * Runs the level choice screen: Awake finds the panel controller, modal service and coin display
 * and subscribes to an int message that adds coins, and OnDestroy unsubscribes. Start initialises
 * the panel and, when a newly opened unit is stored between scenes, opens a modal with its name,
 * sprite and description. Pressing the confirm button closes the modal and writes null back to
 * storage.
 */
using System;
using UI.Modal;
using UI.Texts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ChoiseLevel
{
    public class ChoiseLevelManager : MonoBehaviour
    {
        [SerializeField] private GameObject _prefabBodyModal;

        private LevelPanelController _levelPanelController;
        private ModalDialogService _modalDialogService;
        private TextCoin _panelCoin;
        private LevelUnit _outOpenUnit;

        public LevelUnit OutOpenUnit
        {
            // A null backing field makes every get read storage again, so after clearing, later
            // gets keep reading whatever storage returns.
            get { return _outOpenUnit ?? (_outOpenUnit = Store.StorageBetweenScenes.ReadStoreOpenLevelUnit()); }
            set
            {
                _outOpenUnit = value;
                Store.StorageBetweenScenes.WriteStoreOpenLevelUnit(_outOpenUnit);
            }
        }

        private void Awake()
        {
            _levelPanelController = FindObjectOfType<LevelPanelController>();
            _modalDialogService = FindObjectOfType<ModalDialogService>();
            _panelCoin = FindObjectOfType<TextCoin>();
            Messenger<int>.AddListener("FITST_SHARED", AddBonus);
        }

        private void Start()
        {
            _levelPanelController.Init();
            if (OutOpenUnit != null)
            {
                // OutOpenUnit above has already filled _outOpenUnit.
                // If no info matches the id, Find returns null and reading .name throws.
                var nameUnit = Array.Find<InitInfoPersonCharacter>(GameData.Instance.InitInfoPersonsCharacter, (InitInfoPersonCharacter initInfo) => initInfo.id == _outOpenUnit.idUnit).name;
                // The sprite is loaded from Resources under Sprites/Units/ by the unit's name.
                var spriteUnit = Resources.Load<Sprite>(string.Format("{0}{1}", "Sprites/Units/", nameUnit));
                var descriptionUnit = GameLabel.Instance.UnitDescriptions[_outOpenUnit.idUnit];
                // The description is written into the prefab's Text before the prefab is passed as
                // the modal body.
                _prefabBodyModal.GetComponent<Text>().text = descriptionUnit.description;
                GameSound.Instance.PlayWin();
                _modalDialogService.Open(nameUnit, spriteUnit, string.Format("{0} {1}", GameLabel.Instance.ModalPanelsLabel.titleNewUnit, descriptionUnit.name), _prefabBodyModal, false,
                    new ModalController.ButtonAction()
                    {
                        Sprite = Resources.Load<Sprite>("Sprites/Modal/good"),
                        Action = OnClickGood,
                        Message = GameLabel.Instance.ModalPanelsLabel.buttonTake
                    });
            }
        }

        private void OnDestroy()
        {
            Messenger<int>.RemoveListener("FITST_SHARED", AddBonus);
        }

        private void AddBonus(int bonus)
        {
            // Each message adds the bonus to the player's coins and refreshes the display.
            GameSound.Instance.PlayCoin();
            GameData.Instance.playerAchievement.AddCoin(bonus);
            _panelCoin.ShowCoin();
        }

        private void OnClickGood()
        {
            GameSound.Instance.PlayButton();
            _modalDialogService.Close();
            OutOpenUnit = null;
        }
    }
}
