/*
 * Wires the child button to start the wheel spin, report an analytics event and broadcast
 * TWIST_BUTTON_CLICK. TwistController uses that message to record the spin time and show the block
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Roulette
{
    public class TwistButton : MonoBehaviour
    {

        public const string TWIST_BUTTON_CLICK = "TWIST_BUTTON_CLICK";

        void Start()
        {


            GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                GameObject.FindObjectOfType<RouletteController>().TwistRun();
                AppMetricaSend();
                Messenger.Broadcast(TWIST_BUTTON_CLICK);
            });
        }

        private void AppMetricaSend()
        {
            AppMetricaProxy.ReportEvent("SpinRoulette");
        }
    }
}
