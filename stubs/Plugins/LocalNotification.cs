// Stand-in for the Android local-notification plugin: nothing reaches a device, each scheduled or cancelled notification is logged and kept in Scheduled or Cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    public class Notification
    {
        public int Id;
        public TimeSpan Delay;
        public TimeSpan Timeout;
        public string Title;
        public string Message;
    }

    public static readonly List<Notification> Scheduled = new List<Notification>();
    public static readonly List<int> Cancelled = new List<int>();

    /// <summary>
    /// Shows after delay, then again every timeout.
    /// </summary>
    public static void SendRepeatingNotification(int id, TimeSpan delay, TimeSpan timeout, string title, string message,
        Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, string soundName, string channel)
    {
        Scheduled.Add(new Notification { Id = id, Delay = delay, Timeout = timeout, Title = title, Message = message });
        Debug.Log(string.Format("LocalNotification: scheduled {0} \"{1}\" in {2}, then every {3}", id, title, delay, timeout));
    }

    public static void CancelNotification(int id)
    {
        Cancelled.Add(id);
        Debug.Log("LocalNotification: cancelled " + id);
    }
}
