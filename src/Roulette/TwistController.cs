/*
 * Manages the cooldown panel of the fortune wheel. A spin click stores the current time as the
 * last run. InitBlockPanel shows or hides the block panel according to BlockTwist.IsBlock. It runs
 * on Start, on regaining focus and when the block ends. While the wheel is blocked, a coroutine
 * polls each second until a full-screen ad is ready, then shows the kill-time button. A finished
 * ad arrives as KILL_PART_TIME and moves the stored time back.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Roulette
{
    public class TwistController : MonoBehaviour
    {
        private BlockTwist _blockTwist;
        private KillPartTimeButton _killPartTime;

        private void Awake()
        {

            Messenger.AddListener(TwistButton.TWIST_BUTTON_CLICK, BlockPanelShow);
            Messenger.AddListener("TWIST_BLOCK_END", InitBlockPanel);
            Messenger<float>.AddListener(KillPartTimeButton.KILL_PART_TIME, ResetTimeWait);
            _blockTwist = GetComponentInChildren<BlockTwist>();
            _killPartTime = GetComponentInChildren<KillPartTimeButton>();

        }

        // Use this for initialization
        void Start()
        {
            InitBlockPanel();
        }

        /// <summary>
        /// Re-checked on returning to the app, because the block depends on the stored time.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                InitBlockPanel();
            }
        }

        private void InitBlockPanel()
        {
            StopAllCoroutines();
            if (BlockTwist.IsBlock())
            {
                _blockTwist.gameObject.SetActive(true);
                _blockTwist.Show();
                _blockTwist.SetNotification();
                // Each call (focus, block end) stops the earlier poll first, so one poll runs at most.
                StartCoroutine(ShowKillPartTimeButton());
            }
            else
            {
                _blockTwist.gameObject.SetActive(false);
                // When not blocked, both the panel and the kill-time button are hidden.
                _killPartTime.gameObject.SetActive(false);

            }
        }

        private void BlockPanelShow()
        {
            // Stored in DateTime ticks, 100 ns each.
            GameData.Instance.SetTimeRouletteLastRun(DateTime.Now.Ticks);
            InitBlockPanel();
        }



        private IEnumerator ShowKillPartTimeButton()
        {
            // Kept hidden while no full-screen ad is ready.
            _killPartTime.gameObject.SetActive(false);
            while (!GameAds.Instance.IsReadyFullVideo())
            {
                yield return new WaitForSeconds(1f);
            }
            _killPartTime.gameObject.SetActive(true);
        }

        private void ResetTimeWait(float secondClear)
        {
            // Converts seconds to ticks with BlockTwist's constant. Moving the last run earlier
            // shortens the remaining wait; 7200 seconds removes two hours.
            long ticksRoulette = (long)(secondClear * BlockTwist.TICKS_IN_SECOND);
            GameData.Instance.SetTimeRouletteLastRun(
                GameData.Instance.GetTimeRouletteLastRun() - ticksRoulette
            );
            InitBlockPanel();
        }

        private void OnDestroy()
        {
            Messenger.RemoveListener(TwistButton.TWIST_BUTTON_CLICK, BlockPanelShow);
            Messenger.RemoveListener("TWIST_BLOCK_END", InitBlockPanel);
            Messenger<float>.RemoveListener(KillPartTimeButton.KILL_PART_TIME, ResetTimeWait);
        }
    }
}
