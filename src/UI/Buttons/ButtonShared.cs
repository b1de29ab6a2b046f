/*
 * Share button that opens Android's system share sheet with a fixed subject and body text, through
 * an ACTION_SEND intent started on Unity's current activity. Each share is reported with the scene
 * name, the run count and the open group level. Once ButtonSurprise has recorded the first share,
 * each later share also broadcasts SHARED_GAME.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class ButtonShared : MonoBehaviour
    {
        [SerializeField] private string _subject = "King of the hill";

        private string _body;

        void Awake()
        {
            _body = "https://redirect.appmetrica.yandex.com/serve/APPMETRICA_TRACKING_ID";
        }

        void Start()
        {
            gameObject.SetActive(false);
            GetComponent<Button>().onClick.AddListener(OnClick);
            gameObject.SetActive(true);
        }

        public void OnClick()
        {
            GameSound.Instance.PlayButton();
            AndroidShared();
        }

        private void AndroidShared()
        {
            AppMetricaSend();

            // AndroidJavaClass and AndroidJavaObject call into Java, which Unity supports only in
            // its Android player.
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), _subject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), _body);
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
            // ButtonSurprise calls OnClick before it stores the first-share flag, so that share
            // sends no SHARED_GAME; only later shares do.
            if (!ButtonSurprise.IsFirstShared())
            {
                Messenger.Broadcast("SHARED_GAME");
            }
        }

        private void AppMetricaSend()
        {
            string name = "SharedGame";
            var parameters = new Dictionary<string, object>
            {
                {"Scence", SceneManager.GetActiveScene().name},
                {"CountRunGame", GameData.Instance.GetCountGames()},
                {"OpenGroupGame", GameData.Instance.playerAchievement.GetGroupLevel()},
            };

            AppMetricaProxy.ReportEvent(name, parameters);
        }
    }
}
