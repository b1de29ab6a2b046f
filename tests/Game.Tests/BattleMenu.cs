/*
 * Walks the first-battle tutorial and the battle's speed and pause controls through one continuous
 * session, watching Time.timeScale at each step. The session starts with the tutorial unseen and
 * one x2 use. The modal pauses time, each tutorial step moves the cursor to the next control,
 * spending the only x2 use opens an out-of-uses modal, and topping up the balance re-enables the
 * toggle. The pause menu's settings modal must hide the battle controls and restore the x2 scale
 * on return.
 */
using System.Linq;
using UI.Buttons;
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
    public class BattleMenu
    {
        /// <summary>
        /// Returns null when no modal is open, so asserting null means every modal has closed.
        /// </summary>
        private static string ModalTitle()
        {
            ModalController modal = Object.FindObjectOfType<ModalController>();
            return modal == null ? null : modal.GetComponentInChildren<Text>().text;
        }

        private static GameObject Cursor()
        {
            // The cursor is the MoveObject's parent, so comparing it to a control checks which
            // control the tutorial points at.
            return Object.FindObjectOfType<MoveObject>()?.transform.parent.gameObject;
        }

        [Fact]
        public void TheFirstBattleTeachesTheBarsAndX2ThenPauseAndX2SpendTheirUses()
        {
            Battle.Fight(tutorialSeen: false, speedX2: 1);
            ProgressBar[] bars = Object.FindObjectsOfType<ProgressBar>();
            Button speed = GameObject.Find("ButtonSpeedX2").GetComponent<Button>();
            Assert.Equal("How to play", ModalTitle());
            Assert.StartsWith("Tap a unit bar", GameObject.Find("Description").GetComponent<Text>().text);
            // The tutorial modal freezes time, so 30 steps later the first bar's fill is still 0.
            Assert.Equal(0f, Time.timeScale);
            Host.Step(30);
            Assert.Equal(0f, bars[0].GetComponent<Image>().fillAmount);

            Assert.True(Host.Press(BattleScenes.ModalButton("Got it")));
            Assert.Null(ModalTitle());
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(bars[0].gameObject, Cursor());
            // The cursor moves at speed 100, set in BattleScenes.Map; after 0.3 s its y position
            // must lie within the asserted band.
            Host.Run(0.3f);
            Assert.InRange(Object.FindObjectOfType<MoveObject>().transform.localPosition.y, -149f, -100f);
            Host.Press(bars[0].GetComponent<Button>());
            Host.Step();
            Assert.Null(Cursor());
            // Each later tutorial step appears about 4 s after the previous press: first the
            // second bar, then the speed button.
            Host.Run(4.1f);
            Assert.Equal(bars[1].gameObject, Cursor());
            Host.Press(bars[1].GetComponent<Button>());
            Host.Run(4.1f);
            Assert.Equal(speed.gameObject, Cursor());

            // Pressing x2 spends the last use. The balance shows 0, the button turns
            // non-interactable and a modal pauses time; OK resumes at double speed.
            Assert.True(Host.Press(speed));
            Assert.Equal(0, GameData.Instance.playerAchievement.speed_x2);
            Assert.Equal("0", GameObject.Find("Balance").GetComponent<Text>().text);
            Assert.False(speed.interactable);
            Assert.Equal("Out of x2 speed", ModalTitle());
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Host.Press(BattleScenes.ModalButton("OK")));
            Assert.Equal(2f, Time.timeScale);
            Assert.Null(ModalTitle());

            // Giving back one use and broadcasting SPEED_UPDATE re-enables the button, which then
            // toggles between normal and double speed without a modal.
            GameData.Instance.playerAchievement.speed_x2 = 1;
            Messenger.Broadcast(Market.SpeedX2Product.SPEED_UPDATE);
            Assert.True(Host.Press(speed));
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Host.Press(speed));
            Assert.Equal(2f, Time.timeScale);
            Assert.Null(ModalTitle());

            Assert.True(Host.Press("ButtonPause"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("Settings", ModalTitle());
            Assert.True(Camera.main.GetComponent<Blur>().enabled);
            Assert.Null(GameObject.Find("ButtonPause"));
            Assert.Null(GameObject.Find("ButtonSpeedX2"));
            Assert.Null(GameObject.Find("Feature"));
            // Returning from settings restores the scale that was running before the pause, 2, not
            // 1.
            Assert.True(Host.Press("ButtonBackPlay"));
            Assert.Equal(2f, Time.timeScale);
            Assert.Null(ModalTitle());
            Assert.False(Camera.main.GetComponent<Blur>().enabled);
            Assert.NotNull(GameObject.Find("ButtonPause"));

            Assert.True(Host.Press("ButtonPause"));
            Assert.True(Host.Press("ButtonExitBattle"));
            Host.Step();
            // The tutorial is reported to analytics as one event listing every step from START
            // through FINISH.
            Assert.Contains(AppMetrica.Events, e => e.StartsWith("Tutorial ") && e.Contains("START->step 0->step 1->step 2->FINISH"));
            Assert.Empty(Host.Exceptions);
        }
    }
}
