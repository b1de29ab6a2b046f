/*
 * Exercises map controls, the push screen and the analytics wrapper through the test host. Build
 * lays out each scene by name: Start uses the stock start scene, Debug gets a SwitchScenes row of
 * map buttons, and any map gets the Back handler and a rig whose child camera has PinchZoom. The
 * touch test feeds synthetic Moved touches on Android. The other tests run the push scene on two
 * platforms, start the game with a throwing analytics service and check that profile updates keep
 * their order.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Modal;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AnalyticsAndPlatform
    {
        private static Touch Moved(float x, float y, float dx, float dy)
        {
            // With deltaPosition set, the previous position is position minus delta: Moved(495,
            // 900, -5, 0) came from x = 500, which is how the touch numbers below are built.
            return new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = TouchPhase.Moved };
        }

        /// <summary>
        /// The debug scene's buttons pick a map; the map has the pinch-zoom camera, the swiped rig and
        /// the Android back handler.
        /// </summary>
        private static void Build(string name)
        {
            if (name == "Start")
            {
                Scenes.Start();
            }
            else if (name == "Debug")
            {
                GameObject buttons = Scenes.Add("Buttons", null, typeof(SwitchScenes));
                foreach (string map in new[] { "TestMap", "BossTmpScence", "BossTmpScence2" })
                {
                    Scenes.Add(map, buttons.transform, typeof(Button));
                }
            }
            else
            {
                Scenes.Loader();
                Scenes.Add("Back", null, typeof(Back));
                GameObject rig = Scenes.Add("Rig", null, typeof(SwipeControl));
                // The rig starts at x = 10, the point the one-finger assertions measure from.
                rig.transform.position = new Vector3(10, 0, 0);
                // SwipeControl moves the transform stored in _transformObject, here the rig
                // itself.
                Host.Set(rig.GetComponent<SwipeControl>(), "_transformObject", rig.transform);
                var camera = Scenes.Add("Main Camera", rig.transform, typeof(Camera), typeof(PinchZoom)).GetComponent<Camera>();
                // Field of view starts at 25, the base of the pinch assertions.
                camera.fieldOfView = 25;
                Host.Set(camera.GetComponent<PinchZoom>(), "_camera", camera);
            }
        }

        [Fact]
        public void AMapIsZoomedAndPannedByTouchAndAndroidBackLoadsTheFirstScene()
        {
            World.Reset(World.NewSaveFolder(), Build);
            // The build list decides which scene names exist; Start is first.
            Host.BuildScenes = new[] { "Start", "Debug", "TestMap", "BossTmpScence", "BossTmpScence2" };
            Host.SetPlatform(RuntimePlatform.Android);
            Host.Load("Debug");
            Host.Step();
            Assert.True(Host.Press("BossTmpScence"));
            Host.Step();
            Assert.Equal("BossTmpScence", SceneManager.GetActiveScene().name);
            Host.Step();
            var camera = Object.FindObjectOfType<Camera>();
            Transform rig = GameObject.Find("Rig").transform;

            // Two fingers go from x = 500 and 700 (200 apart) to 495 and 705 (210 apart).
            // Spreading them narrows the view from 25 to 20, and the two-finger gesture leaves the
            // rig where it was.
            Host.SetTouches(Moved(495, 900, -5, 0), Moved(705, 900, 5, 0));
            Host.Step();
            Assert.Equal(20, camera.fieldOfView, 3);
            Assert.Equal(new Vector3(10, 0, 0), rig.position);
            // From 500 and 700 to 590 and 610, the fingers close from 200 to 20 apart, and the
            // view widens from 20 to 32.
            Host.SetTouches(Moved(590, 900, 90, 0), Moved(610, 900, -90, 0));
            Host.Step();
            Assert.Equal(32, camera.fieldOfView, 3);

            // One finger moving by (20, -10) shifts the rig by (0.5, 0, 1): screen x drives world
            // x, and a downward move drives world z forward.
            Host.SetTouches(Moved(500, 900, 20, -10));
            Host.Step();
            Assert.Equal(new Vector3(10.5f, 0, 1), rig.position);
            // A swipe of (400, -400) leaves the rig at (25, 0, 7), a shift that does not scale
            // with the first swipe's.
            Host.SetTouches(Moved(500, 900, 400, -400));
            Host.Step();
            Assert.Equal(new Vector3(25, 0, 7), rig.position);
            Host.SetTouches();

            // On Android, Escape acts as the back key; the Back component returns to the first
            // build scene, Start.
            Host.PressKey(KeyCode.Escape);
            Host.Step(2);
            Assert.Equal("Start", SceneManager.GetActiveScene().name);
            Assert.Equal("Battle", GameObject.Find("Title").GetComponent<Text>().text);
            // ReadInfoVersion is the first analytics event this run records.
            Assert.Equal("ReadInfoVersion", AppMetrica.Events.First());
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>A program run on the given platform that opens the push screen; the token it shows.</summary>
        private static string PushToken(string saves, RuntimePlatform platform)
        {
            World.Reset(saves, name => Scenes.Add("Push", null, typeof(PushSampleSceneManager)));
            Host.SetPlatform(platform);
            Host.Load("PushSample");
            Host.Step();
            // Host.Gui holds the labels the scene drew, in order; index 1 is the token, after the
            // Token: label.
            return Host.Gui[1];
        }

        [Fact]
        public void ThePushScreenShowsTheTokenAndExitQuits()
        {
            string saves = World.NewSaveFolder(), token = PushToken(saves, RuntimePlatform.Android);
            Assert.NotEmpty(token);
            // The same save folder yields the same Android token on a second run.
            Assert.Equal(token, PushToken(saves, RuntimePlatform.Android));
            // Off Android no token is shown.
            Assert.Equal("", PushToken(saves, RuntimePlatform.LinuxPlayer));
            // Gui holds the last run's labels: the caption, the empty token and the Exit button.
            Assert.Equal(new[] { "Token:", "", "Exit" }, Host.Gui);
            Host.GuiClick = "Exit";
            Host.Step();
            Assert.True(Host.Quitted);
        }

        [Fact]
        public void AFailingAnalyticsServiceNeverStopsTheGame()
        {
            // AppMetrica.Failure is a static setting seen by every test, so the finally block
            // resets it even when an assertion throws.
            AppMetrica.Failure = new System.InvalidOperationException("not activated");
            try
            {
                World.Start(World.NewSaveFolder());
                var modal = Object.FindObjectOfType<ModalController>();
                Assert.Equal("Welcome!", modal.GetComponentInChildren<Text>().text);
                Assert.True(Host.Press(modal.GetComponentsInChildren<Button>().Last()));
                // Dismissing the welcome modal still stores the current version, 1.4.3.4.
                Assert.Equal("1.4.3.4", PlayerPrefs.GetString(Update.VersionController.VERSION_GAME));
                Assert.Empty(AppMetrica.Events);
                // No event is recorded; the failed report is written to the log with the
                // exception's message instead.
                Assert.Contains("App metrica report event ops: not activated", Host.Log);
                Assert.Empty(Host.Exceptions);
            }
            finally
            {
                AppMetrica.Failure = null;
            }
        }

        [Fact]
        public void ProfileUpdatesKeepTheirOrder()
        {
            var profile = new YandexAppMetricaUserProfile()
                .Apply(new YandexAppMetricaNameAttribute().WithValue("Ann"))
                .ApplyFromArray(new List<YandexAppMetricaUserProfileUpdate>
                {
                    new YandexAppMetricaGenderAttribute().WithValue(YandexAppMetricaGenderAttribute.Gender.FEMALE),
                    new YandexAppMetricaNotificationsEnabledAttribute().WithValue(true)
                })
                .Apply(new YandexAppMetricaNameAttribute().WithValueReset());
            // Clearing the list returned by GetUserProfileUpdates leaves the profile's own updates
            // intact, as the next assertion shows.
            profile.GetUserProfileUpdates().Clear();

            // Each update prints as attribute, method and comma-joined values; a reset has no
            // values, hence the trailing space in "name withValueReset ".
            Assert.Equal(new[] { "name withValue Ann", "gender withValue FEMALE", "notificationsEnabled withValue True", "name withValueReset " },
                profile.GetUserProfileUpdates().Select(u => u.AttributeName + " " + u.MethodName + " " + string.Join(",", u.Values)));
        }
    }
}
