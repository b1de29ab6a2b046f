/*
 * Pause toggle that freezes the game by setting the global time scale to 0, blurs the main camera,
 * pauses music and broadcasts the new state on BUTTON_PAUSE_CHANGE_STATUS. Pause and Play set the
 * state directly, while a click flips it. Resuming restores the time scale saved when the game was
 * paused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace UI.Buttons
{
    public class ButtonPause : MonoBehaviour
    {
        public const string BUTTON_PAUSE_CHANGE_STATUS = "BUTTON_PAUSE_CHANGE_STATUS";

        private Blur _effects;
        public bool IsPause;

        private float _tmpTimeScale;

        void Awake()
        {
            _tmpTimeScale = Time.timeScale;
            _effects = Camera.main.GetComponent<Blur>();
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnDestroy()
        {
            // Time scale is global, so resetting it here keeps a later scene from starting frozen.
            Time.timeScale = 1;
        }

        public void Pause()
        {
            SetState(true);
        }

        public void Play()
        {
            SetState(false);
        }

        private void OnClick()
        {
            GameSound.Instance.PlayButton();
            SetState(!IsPause);
        }

        private void SetState(bool isPause)
        {
            IsPause = isPause;

            Messenger<bool>.Broadcast(BUTTON_PAUSE_CHANGE_STATUS, isPause);

            if (isPause)
            {
                // Saved so that a speed other than 1 survives the pause: at 2 it stores 2 and sets
                // 0, and Play restores 2.
                _tmpTimeScale = Time.timeScale;
                Time.timeScale = 0;
                // While paused, -2 is SleepTimeout.SystemSetting; on resume, -1 is
                // SleepTimeout.NeverSleep, which keeps the screen on.
                Screen.sleepTimeout = -2;
            }
            else
            {
                Time.timeScale = _tmpTimeScale;
                Screen.sleepTimeout = -1;
            }

            AppMetricaSend(isPause);
            _effects.enabled = isPause;
            GameMusic.Instance.SetPause(isPause);
        }

        private void AppMetricaSend(bool isPause)
        {
            string name = "PauseGame";
            object value = isPause ? "on" : "off";

            AppMetricaProxy.ReportEvent(name, new global::System.Collections.Generic.Dictionary<string, object>
            {
                { "Status", value }
            });
        }
    }
}
