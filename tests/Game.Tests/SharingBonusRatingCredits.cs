/*
 * Drives the roster's sharing bonus, the rate prompt, the about button and the final credits
 * through scenes built in code. Build dispatches on the scene name: it builds ChoiseLevel and
 * Final here and passes every other name to RosterScenes. Android share intents are recorded in
 * AndroidJavaObject.Started, opened URLs in Host.OpenedUrls and analytics events in
 * AppMetrica.Events. The tests assert on those records. Progress set through GameData between
 * loads decides which panels the next scene shows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UI.Buttons;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.RosterScenes;

namespace Game.Tests
{
    public class SharingBonusRatingCredits
    {
        /// <summary>
        /// The link both the share intent's text and the five-star rating are expected to use.
        /// </summary>
        private const string Url = "https://redirect.appmetrica.yandex.com/serve/APPMETRICA_TRACKING_ID";

        private static void Build(string name)
        {
            if (name == "ChoiseLevel")
            {
                ChoiseLevel();
            }
            else if (name == "Final")
            {
                Final();
            }
            else
            {
                RosterScenes.Build(name);
            }
        }

        /// <summary>The rate panel (body text, five stars, submit, cancel) and the about button.</summary>
        private static void ChoiseLevel()
        {
            Transform canvas = Canvas();
            Transform rate = Scenes.Add("RatePanel", canvas, typeof(RatePanel)).transform;
            Texts(rate, false, "Body");
            Transform stars = Scenes.Add("Stars", rate).transform;
            // Star1 to Star5 are created in order; the test presses Star5.
            for (int i = 1; i <= 5; i++)
            {
                Scenes.Add("Star" + i, stars, typeof(Button));
            }
            Scenes.Add("Text", Scenes.Add("Submit", rate, typeof(Button)).transform, typeof(Text));
            Scenes.Add("Text", Scenes.Add("Cancel", rate, typeof(Button), typeof(ButtonBack)).transform, typeof(Text));
            // The about button's rotation step; once the game is finished the test expects its z
            // angle to have moved off zero.
            Host.Set(Scenes.Add("About", canvas, typeof(Button), typeof(AboutButton)).GetComponent<AboutButton>(), "_shiftRotation", new Vector3(0, 0, 5));
        }

        /// <summary>The final panel (its back button wakes before the credits), the credits, the bots.</summary>
        private static void Final()
        {
            Transform canvas = Canvas();
            // The final panel slides in through MoveObject at speed 280.
            GameObject panel = Scenes.Add("FinalPanel", canvas, typeof(MoveObject));
            panel.GetComponent<MoveObject>().speed = 280;
            Texts(panel.transform, false, "HeaderPanel", "BodyPanel");
            Scenes.Add("Back", panel.transform, typeof(Button), typeof(ButtonBack));
            Transform credits = Scenes.Add("Credits", canvas, typeof(FinalScence)).transform;
            // Credits get a clip to play during the final scene.
            Host.Set(credits.GetComponent<FinalScence>(), "finalClip", AudioClip.Create("final", 60));
            Scenes.Add("TitrHeader", credits, typeof(Text), typeof(ShiftAlphaColorText));
            Scenes.Add("FriendName", credits, typeof(Text), typeof(ShiftAlphaColorText));
            Transform bots = Scenes.Add("Bots", null, typeof(FinalAnimationBots)).transform;
            // One shared controller whose only clip is named Final and is 1000 long, so the bots
            // stay in the Final state throughout the credits.
            var final = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Final", length = 1000 } } };
            foreach (string bot in new[] { "box", "kick" })
            {
                GameObject aiBot = Scenes.Add(bot, bots, typeof(FinalAIBot));
                aiBot.GetComponent<Animator>().runtimeAnimatorController = final;
                // Each bot is stored into the FinalAnimationBots member named after it, box or
                // kick.
                Host.Set(bots.GetComponent<FinalAnimationBots>(), bot, aiBot.GetComponent<FinalAIBot>());
            }
        }

        [Fact]
        public void SurpriseInTheRosterSharesOnceForCoinsAndLaterSharesOpenTheFriendsAchievement()
        {
            // Cleared first because the assertions count every intent started so far.
            AndroidJavaObject.Started.Clear();
            Start(World.NewSaveFolder(), Build);
            // The roster entered from an empty slot: no unit is in the info panel when the bonus comes.
            Host.Load("AllUnits");
            Host.Step();

            Assert.True(Host.Press("ButtonSurprise"));
            Host.Step();
            Assert.Equal("5000 coins for sharing!", ModalTitle());
            Assert.True(PressModalButton("Share"));
            Host.Step();
            // The subject is read by reflection from the private _subject field, so the test does
            // not hard-code the share subject.
            object subject = typeof(ButtonShared).GetField("_subject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<ButtonShared>());
            Assert.Equal(new[]
            {
                "setAction(android.content.Intent.ACTION_SEND)", "setType(text/plain)",
                "putExtra(android.content.Intent.EXTRA_SUBJECT, " + subject + ")",
                "putExtra(android.content.Intent.EXTRA_TEXT, " + Url + ")"
            }, AndroidJavaObject.Started.Single().calls);
            Assert.Null(ModalTitle());
            // The coin caption shows the balance after the 5000-coin bonus, formatted with a
            // thousands separator.
            Assert.Equal("5,300", Caption("Coin"));
            // The paid first share does not count toward achievement 5.
            Assert.Equal(0, GameAchievement.Instance.GetCountAchievementById(5));
            Assert.Empty(Host.Exceptions);

            // After reloading, the surprise is gone; a plain share starts a second intent and now
            // counts once toward achievement 5.
            Host.Load("AllUnits");
            Host.Step();
            Assert.Null(GameObject.Find("ButtonSurprise"));
            Assert.True(Host.Press("ButtonShared"));
            Assert.Equal(2, AndroidJavaObject.Started.Count);
            Assert.Equal(1, GameAchievement.Instance.GetCountAchievementById(5));
        }

        [Fact]
        public void RatePromptAfterTheFirstGroupAndCreditsAfterTheLastLevel()
        {
            Start(World.NewSaveFolder(), Build);
            // With currentGroupLevel 1 the level choice shows the rate prompt and hides the about
            // button.
            GameData.Instance.playerAchievement.currentGroupLevel = 1;
            Host.Load("ChoiseLevel");
            Host.Step();
            Assert.Equal("Do you like the game? Please rate it!", Caption("RatePanel"));
            Assert.Null(GameObject.Find("About"));

            // Five stars opens the tracking link, closes the panel and stores 1 under SHOW_RATE.
            Assert.True(Host.Press("Star5"));
            Assert.Equal(new[] { Url }, Host.OpenedUrls);
            Assert.Null(GameObject.Find("RatePanel"));
            Assert.Equal(1, PlayerPrefs.GetInt(RatePanel.SHOW_RATE));

            // Finishing level 8 of group 3 is expected to put the game in status 2, which reveals
            // the about button.
            GameData.Instance.FinishLevel(new InfoLevel { group = 3, id = 8 });
            Host.Load("ChoiseLevel");
            Host.Step(3);
            // Three steps let AboutButton rotate by its shift at least once.
            Assert.NotEqual(0f, GameObject.Find("About").transform.eulerAngles.z);
            Assert.Equal(2, GameData.Instance.GetStatusGame());

            Assert.True(Host.Press("About"));
            Host.Step(2);
            Assert.Equal("Victory!", Caption("HeaderPanel"));
            Assert.Contains(AppMetrica.Events, e => e.StartsWith("FinalSceneFirst"));
            Button back = GameObject.Find("Back").GetComponent<Button>();
            // Back stays disabled while the credits run.
            Assert.False(back.interactable);

            var names = new List<string>();
            Assert.True(Host.RunUntil(() =>
            {
                string shown = Caption("FriendName");
                // Empty captions and a name repeated on consecutive frames are skipped, so names
                // ends up as each credited name once, in order of appearance.
                if (shown != "" && names.LastOrDefault() != shown)
                {
                    names.Add(shown);
                }
                return back.interactable;
            }));
            Assert.Equal(GameLabel.Instance.FinalSceneLabel.titrBody, names);
            // The kick bot must be in the Final clip's state when the credits end.
            Assert.Equal(Animator.StringToHash("Final"), GameObject.Find("kick").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).shortNameHash);

            // Pressing Back once it is enabled returns to the level choice.
            Assert.True(Host.Press(back));
            Host.Step();
            Assert.Equal("ChoiseLevel", SceneManager.GetActiveScene().name);
            Assert.Empty(Host.Exceptions);
        }
    }
}
