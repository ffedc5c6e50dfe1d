// Stand-in for the Android local notification plug-in (LocalNotification): nothing reaches a device;
// scheduled notifications are kept in LocalNotification.Scheduled and printed.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public class Notification { public int id; public long delay, repeatDelay; public string title, message; }

    public static readonly List<Notification> Scheduled = new List<Notification>();

    public static void ClearNotifications()
    {
        Scheduled.Clear();
        Debug.Log("[notification stand-in] cleared all notifications");
    }

    // Delays are in milliseconds. A new notification replaces one with the same id.
    public static void SendRepeatingNotification(int id, long delay, long repeatDelay, string title, string message, Color32 bgColor,
        bool sound = true, bool vibrate = true, bool lights = true, string largeIcon = "")
    {
        Scheduled.RemoveAll(n => n.id == id);
        Scheduled.Add(new Notification { id = id, delay = delay, repeatDelay = repeatDelay, title = title, message = message });
        Debug.Log($"[notification stand-in] #{id} \"{title}\": \"{message}\" in {delay} ms, every {repeatDelay} ms");
    }
}
