/*
 * Button that plays a full-screen ad when one is ready. When the ad-finish message arrives, it
 * broadcasts KILL_PART_TIME with 7200 seconds and reports an analytics event. The ad-finish
 * listener is added in Awake and removed in OnDestroy.
 */
using UI.Modal;
using UnityEngine;
using UnityEngine.UI;

public class KillPartTimeButton : MonoBehaviour
{
    public const string KILL_PART_TIME = "KILL_PART_TIME";
    public const float SECOND_KILL_BLOCK = 7200; // seconds in 2 hour
    private static UnityEngine.Events.UnityAction _clickAction;


    private void Awake()
    {
        Messenger.AddListener(GameAds.ADS_VIDEO_FINISH, FinishAdsVideo);
        _clickAction = delegate
        {
            if (GameAds.Instance.IsReadyFullVideo())
            {
                GameAds.Instance.ShowFullVideo();
            }

        };
        GetComponent <Button>().onClick.AddListener(_clickAction);
        int count = 2;
        GetComponentInChildren<Text>().text = string.Format("-{0} {1}", count, GameLabel.Instance.Prize.waitTimeScale);
    }

    private void FinishAdsVideo()
    {
        // TwistController listens for this message and moves the stored last-spin time back by
        // these seconds.
        Messenger<float>.Broadcast(KILL_PART_TIME, SECOND_KILL_BLOCK);
        AppMetricaSendKillTime();
    }

    private void AppMetricaSendKillTime()
    {
        AppMetricaProxy.ReportEvent("KillTimeWaitTwist");
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener(GameAds.ADS_VIDEO_FINISH, FinishAdsVideo);
    }
}
