/*
 * Schedules one repeating local notification, after clearing existing ones, with a title and
 * message localized from push1.title and push1.message. Delays are given in milliseconds: a day of
 * 86,400 seconds becomes 86,400,000, which fits in an int, and debug builds use 10 seconds, or
 * 10,000 ms.
 */
using UnityEngine;

public class Notifier : MonoBehaviour
{
    const int SECONDS_IN_DAY = 24 * 60 * 60;
    const int SECONDS_IN_DAY_DEBUG = 10;

    // Use this for initialization
    void Start()
    {
        int secondsInDay = Debug.isDebugBuild ? SECONDS_IN_DAY_DEBUG : SECONDS_IN_DAY;

        string titleKeyString = MonoSingleton<LocalizationService>.Instance.GetTextByKey("push1.title");
        string messageKeyString = MonoSingleton<LocalizationService>.Instance.GetTextByKey("push1.message");

        LocalNotification.ClearNotifications();

        LocalNotification.SendRepeatingNotification(
            id: 1,
            delay: secondsInDay * 1000,
            repeatDelay: secondsInDay * 1000,
            title: titleKeyString,
            message: messageKeyString,
            bgColor: new Color32(0, 0, 255, 255), 
            sound: true,
            vibrate: true,
            lights: true,
            largeIcon: "app_icon"); 
    }

}
