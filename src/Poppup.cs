/*
 * The popup window: a title, a description, a picture and a close button. Ranks show at once in
 * the menu, and so do achievements unless a popup is open: then they wait here and each shows when
 * the one before it is closed. In the game scene both are queued in GameController until the
 * result, which shows them one by one with ShowAchievementGain/ShowRankGain. Closing a gained popup
 * drops it from the queue and shows the next one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Poppup : MonoBehaviour
{
    public GameObject window;
    public Text titleText;
    public Text descriptionText;
    public Image picture;
    public Button closeButton;

    private bool isGain;
    private readonly Queue<System.Action> waiting = new Queue<System.Action>();

    void Awake()
    {
        closeButton.onClick.AddListener(Close);
    }

    public void ShowInAppWindow()
    {
        if (MenuController.instance)
        {
            MenuController.instance.OpenInAppWindow();
        }
        else
        {
            Show(Localize("Text.NotEnoughGold"), Localize("Text.NotEnoughGold.Desc"), null, false);
        }
    }

    public void ShowAchievement(string name, string description, Sprite sprite)
    {
        if (GameController.instance)
        {
            GameController.instance.AddNewPopup(name, description, sprite, true);
        }
        else if (window.activeSelf)
        {
            waiting.Enqueue(() => ShowAchievement(name, description, sprite));
        }
        else
        {
            Show(name, description, sprite, false);
            PlayAchievementSound();
        }
    }

    public void ShowRank(string title, string text, Sprite sprite)
    {
        if (GameController.instance)
        {
            GameController.instance.AddNewPopup(title, text, sprite, false);
        }
        else
        {
            Show(title, text, sprite, false);
        }
    }

    public void ShowAchievementGain(string name, string description, Sprite sprite)
    {
        Show(name, description, sprite, true);
        PlayAchievementSound();
    }

    public void ShowRankGain(string title, string text, Sprite sprite)
    {
        Show(title, text, sprite, true);
    }

    public void ShowDailyDone()
    {
        Show(Localize("Text.DailyDone"), Localize("Text.DailyDone.Desc"), null, false);
    }

    public void Close()
    {
        window.SetActive(false);
        if (isGain && GameController.instance)
        {
            isGain = false;
            if (GameController.instance.settingsForPopUps.Count > 0)
            {
                GameController.instance.settingsForPopUps.RemoveAt(0);
            }
            GameController.instance.ShowPopUp();
        }
        else if (waiting.Count > 0)
        {
            waiting.Dequeue()();
        }
    }

    private void Show(string title, string description, Sprite sprite, bool gain)
    {
        titleText.text = title;
        descriptionText.text = description;
        picture.sprite = sprite;
        picture.enabled = sprite != null;
        isGain = gain;
        window.SetActive(true);
    }

    private static string Localize(string key)
    {
        return LocalizationService.Instance.GetTextByKey(key);
    }

    private static void PlayAchievementSound()
    {
        if (AudioManager.instance)
        {
            AudioManager.instance.PlayGetAchiveSound();
        }
    }
}
