/*
 * Scene component that calls Listen on each achievement when it starts, shows a localized popup
 * for each completion, and calls Unlisten when it is disabled. AchievementsData holds the
 * achievement array and passes Listen, Unlisten and progress resets to each entry. Start reads
 * that data from PlayerData.instance, so PlayerData must exist first.
 */
using UnityEngine;


public class _AchievementController : MonoBehaviour
{
    /// <summary>
    /// Set in Start; OnDisable checks it, so a disable before Start does nothing.
    /// </summary>
    private AchievementsData achievementsData;

    
    private void Start()
    {
        achievementsData = PlayerData.instance.achievementsData;

        achievementsData.ListenAchievementChanges();

        for (int i = 0; i < achievementsData.achievements.Length; i++)
        {
            // Attached to every achievement, including completed ones, because only Listen checks
            // Completed.
            achievementsData.achievements[i].Completed += AchievementController_Completed;          
        }
    }

    /// <summary>
    /// Looks up the name and description by their localization keys and passes them, with the
    /// sprite, to the shared popup.
    /// </summary>
    private void AchievementController_Completed(Achievement achievement)
    {
        ShowAchievement(achievement.sprite, LocalizationService.Instance.GetTextByKey(achievement.localizationKeyName), 
            LocalizationService.Instance.GetTextByKey(achievement.localizationKeyDescription));
    }

    private void ShowAchievement(Sprite sprite, string name, string description)
    {
        PoppupController.instance.poppup.ShowAchievement(name, description, sprite);       
    }


    private void OnDisable()
    {
        if (achievementsData != null)
        {
            achievementsData.UnlistenAchievementChanges();

            for (int i = 0; i < achievementsData.achievements.Length; i++)
            {
                achievementsData.achievements[i].Completed -= AchievementController_Completed;
            }
        }
    }
}



[CreateAssetMenu(fileName = "Achievements", menuName = "Data/Achievements Data", order = 4)]
public class AchievementsData : ScriptableObject
{
    public Achievement[] achievements;

    public void ListenAchievementChanges()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].Listen();
        }
    }

    public void UnlistenAchievementChanges()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].Unlisten();
        }
    }

    /// <summary>
    /// ResetAchievements and ClearInfo both clear only Completed and Value; GiveRewardToPlayer
    /// keeps its last value.
    /// </summary>
    public void ResetAchievements()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].info.Completed = false;
            achievements[i].info.Value = 0;
        }
    }

    internal void ClearInfo()
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].info.Completed = false;
            achievements[i].info.Value = 0;
        }
    }
}
