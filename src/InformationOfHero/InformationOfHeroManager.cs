/*
 * Coordinates the unit information scene. The static fields CurrentLevelUnit and PrevScene choose
 * the unit shown and the scene to return to; their defaults are unit 1 at level 1 and "AllUnits".
 * Start passes the unit to InformationController.Init, and each CHANGE_INFORMATION then reports an
 * analytics event and updates the model. Both the local button and the back-button message load
 * PrevScene.
 */
using InformationOfHero.Controller;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace InformationOfHero
{
    public class InformationOfHeroManager : MonoBehaviour
    {
        public static LevelUnit CurrentLevelUnit = new LevelUnit { idUnit = 1, level = 1 };

        public static string PrevScene = "AllUnits";

        private DummyController _dummyController;

        private InformationController _informationController;

        void Awake()
        {
            _dummyController = FindObjectOfType<DummyController>();

            _informationController = FindObjectOfType<InformationController>();

            GetComponentInChildren<Button>().onClick.AddListener(CloseScene);

            // Subscribing in Awake, before Start calls Init, lets the first CHANGE_INFORMATION
            // from Init reach the model too.
            Messenger<Information>.AddListener(InformationController.CHANGE_INFORMATION, ChangeInformation);

            Messenger<UI.Buttons.ButtonBack>.AddListener(
                UI.Buttons.ButtonBack.BUTTON_BACK_CLICK, OnClickButtonBack);

        }

        void OnDestroy()
        {
            // Removing the listeners keeps the static Messenger from calling this object after the
            // scene unloads.
            Messenger<Information>.RemoveListener(InformationController.CHANGE_INFORMATION, ChangeInformation);

            Messenger<UI.Buttons.ButtonBack>.RemoveListener(
                UI.Buttons.ButtonBack.BUTTON_BACK_CLICK, OnClickButtonBack);
        }

        void Start()
        {
            GetComponentInChildren<Image>().sprite = ChoiseTroops.ChoiseTroopManager.Background;

            _informationController.Init(CurrentLevelUnit);
        }

        void ChangeInformation(Information information)
        {
            AppMetricaSend(information.LevelUnit);
            _dummyController.SetUnit(information.InitInfoPersonCharacter);
        }

        void OnClickButtonBack(UI.Buttons.ButtonBack buttonBack)
        {
            CloseScene();
        }

        void CloseScene()
        {
            SceneManager.LoadScene(PrevScene);
        }
        private void AppMetricaSend(LevelUnit currentLevelUnit)
        {
            var nameEvent = "ShowInfoSecond";

            // For unit 3 at level 2 the payload is {"Unit": {"id 3": "lvl 2"}}.
            var parameters = new System.Collections.Generic.Dictionary<string, object>
                {
                    {
                        "Unit", new System.Collections.Generic.Dictionary<string, string>
                            {
                                {
                                    "id " + currentLevelUnit.idUnit,
                                    "lvl " + currentLevelUnit.level
                                }
                            }
                    }
                };

          AppMetricaProxy.ReportEvent(nameEvent, parameters);
        }
    }
}
