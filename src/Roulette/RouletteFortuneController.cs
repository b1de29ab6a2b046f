/*
 * Scene controller for the fortune wheel. It reports an analytics event on start. It shows the
 * back button only while BlockTwist reports a block, re-checking after a prize is taken or the
 * block ends. Clicking back loads sceneParent. Listeners added in Awake are removed in OnDestroy.
 */
using UI.Buttons;
using UnityEngine;

namespace Roulette
{
    public class RouletteFortuneController : MonoBehaviour
    {

        /// <summary>
        /// Set by callers before they load this scene. Start reads it once and resets it, so later
        /// entries report AUTO_TRANSFER unless it is set again.
        /// </summary>
        public static bool isNotAutoTransfer;
        public static string sceneParent = "ChoiseLevel";
        private ButtonBack _buttonBack;

        private void Awake()
        {
            Messenger<ButtonBack>.AddListener(ButtonBack.BUTTON_BACK_CLICK, Exit);
            Messenger.AddListener(RouletteController.TAKE_PRIZE, ChangeStateBackButton);
            Messenger.AddListener("TWIST_BLOCK_END", ChangeStateBackButton);
            _buttonBack = FindObjectOfType<ButtonBack>();
        }

        private void ChangeStateBackButton()
        {
            // The back button is visible only while BlockTwist.IsBlock() returns true.
            _buttonBack.gameObject.SetActive(BlockTwist.IsBlock());
        }

        private void Start()
        {
            AppMetricaSendStartTwist();
            ChangeStateBackButton();
        }

        private void Exit(ButtonBack buttonBack)
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneParent);
        }

        private void OnDestroy()
        {
            Messenger<ButtonBack>.RemoveListener(ButtonBack.BUTTON_BACK_CLICK, Exit);
            Messenger.RemoveListener(RouletteController.TAKE_PRIZE, ChangeStateBackButton);
            Messenger.RemoveListener("TWIST_BLOCK_END", ChangeStateBackButton);
        }

        private void AppMetricaSendStartTwist()
        {
            string key = "OpenSceneTwist";
            var parameters = new System.Collections.Generic.Dictionary<string, object>();
            parameters.Add("Scence", isNotAutoTransfer ? sceneParent : "AUTO_TRANSFER");
            AppMetricaProxy.ReportEvent(key, parameters);

            isNotAutoTransfer = false;
        }
    }
}
