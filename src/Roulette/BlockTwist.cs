/*
 * Enforces a 24-hour wait between roulette spins. Elapsed time is the difference between
 * DateTime.Now ticks and the stored last-run ticks, at 10,000,000 ticks per second. Show runs a
 * countdown that redraws the fill and the remaining-time text each second and broadcasts
 * TWIST_BLOCK_END when the wait has passed. SetNotification schedules a repeating local
 * notification at the moment the wait ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Roulette
{
public class BlockTwist : MonoBehaviour
{
    public const int NOTIFICATION_ID = 1;

    public const string TWIST_BLOCK_END = "TWIST_BLOCK_END";

    private Image _image;

    private Text _text;
    
    private IEnumerator _currentCoroutine;

    public const float WAIT_TIME_SECOND = 86400;

    public const float TICKS_IN_SECOND = 10000000;

    void Awake()
    {
        _image = GetComponentInChildren<Image>();

        _text = GetComponentInChildren<Text>();
    }

    public static bool IsBlock()
    {
        return GetTimeWait() <= WAIT_TIME_SECOND;
    }

    private static float GetTimeWait()
    {
        // A difference of 36,000,000,000 ticks gives 3600 seconds.
        return (System.DateTime.Now.Ticks - GameData.Instance.GetTimeRouletteLastRun()) / TICKS_IN_SECOND;
    }

    public void Show()
    {
        // Stopping the previous countdown keeps two coroutines from updating the same image and
        // text.
        if (_currentCoroutine != null)
        {
            StopCoroutine(_currentCoroutine);
        }

        _currentCoroutine = UpdateState(GetTimeWait());
        StartCoroutine(_currentCoroutine);
    }

    IEnumerator UpdateState(float timePassed)
    {
        // Moves the wall-clock elapsed time onto a Time.time origin. After 3600 s the fill starts
        // near 0.958 and the text shows 23:00:00.
        var timeStart = Time.time - timePassed;

        var deltaTimeSecond = Time.time - timeStart;

        // If the wait has already passed, the loop is skipped and the end message goes out at
        // once.
        while (deltaTimeSecond <= WAIT_TIME_SECOND)
        {
            _image.fillAmount = 1 - deltaTimeSecond / WAIT_TIME_SECOND;

            _text.text = string.Format("{0} {1}", GameLabel.Instance.Prize.timeLeft, TimeToString(WAIT_TIME_SECOND - deltaTimeSecond));

            yield return new WaitForSeconds(1);

            deltaTimeSecond = Time.time - timeStart;
        }

        Messenger.Broadcast(TWIST_BLOCK_END);
    }

    public void SetNotification()
    {
        // Nothing is scheduled while a spin is available.
        if (!IsBlock())
        {
            return;
        }

        var notificationTwist = GameLabel.Instance.NotificationTwist;

        // After 3600 s elapsed, the first notification comes in 23 hours, then every 24 hours.
        var offset = System.TimeSpan.FromSeconds(WAIT_TIME_SECOND - GetTimeWait());

        var period = System.TimeSpan.FromSeconds(WAIT_TIME_SECOND);

        LocalNotification.SendRepeatingNotification(NOTIFICATION_ID,
            offset, period, notificationTwist.titleTwits, notificationTwist.bodyTwists,
            new Color32(40, 19, 82, 255), true, true, true, "app_icon", null, "default");
    }

    string TimeToString(float time)
    {
        // Whole hours, minutes and seconds, for example "24:00:00" or "09:29:59".
        var span = System.TimeSpan.FromSeconds(time);
        return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }
}
}
