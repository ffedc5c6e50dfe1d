/*
 * The daily reward screen on DailyRewardScript.screen_Daily: a table with one cell per reward day
 * and a panel for today's reward with the get button. It refreshes whenever it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Plugins.DailyReward
{
    public class ScreenDailyReward : MonoBehaviour
    {
        public DailyRewadCell[] cells;
        public DailyRewardPanelGetReward panelGetReward;
        public Button getButton;
        public Sprite rewardSprite;

        /// <summary>
        /// The listener is added once here rather than in OnEnable, so showing the screen again
        /// does not make one click claim twice.
        /// </summary>
        void Awake()
        {
            getButton.onClick.AddListener(OnGetClick);
        }

        void OnEnable()
        {
            UpdateTableReward();
            UpdatePaneGetReward();
        }

        public void UpdateTableReward()
        {
            DailyRewardScript script = DailyRewardScript.instance;
            // Index of today's cell. With rewardDaysCount 3, cell 2 gets true as the first flag,
            // and cells 0 and 1 get true as the second.
            int today = DailyRewardScript.rewardDaysCount - 1;
            // Stops at the shorter of the cells and the reward list, so cells beyond the list keep
            // whatever they showed before.
            for (int i = 0; i < cells.Length && i < script.RewardsList.Count; i++)
            {
                RewardForDay reward = script.RewardsList[i];
                cells[i].Init(reward.NameReward, reward.countOfReward.ToString(), rewardSprite, i == today, i < today);
            }
        }

        public void UpdatePaneGetReward()
        {
            DailyRewardScript script = DailyRewardScript.instance;
            RewardForDay reward = script.GetRewardDay();
            // The same check sets the status text and the button label here and decides what
            // OnGetClick does, so the label matches what a click will do.
            bool available = script.CheckDailyReward();
            panelGetReward.RewardImage.sprite = rewardSprite;
            panelGetReward.CurrentDayText.text = reward.NameReward;
            panelGetReward.RewardNameText.text = reward.countOfReward.ToString();
            panelGetReward.StatusRewardText.text = available ? "Your reward is ready!" : "Come back tomorrow";
            panelGetReward.ButtonGetText.text = available ? "GET" : "CLOSE";
        }

        private void OnGetClick()
        {
            DailyRewardScript script = DailyRewardScript.instance;
            // With no reward due, the button reads CLOSE and only goes back to the main menu.
            if (!script.CheckDailyReward())
            {
                MenuController.instance.ShowMainMenu();
                return;
            }
            // The amount is read before ApplyReward, so the money added is the amount for the day
            // the panel showed.
            int amount = script.GetRewardDay().countOfReward;
            script.ApplyReward();
            PlayerData.instance.AddMoney(amount);
            // The table, the panel and the menu's button are refreshed after claiming so they
            // reflect the new state.
            UpdateTableReward();
            UpdatePaneGetReward();
            MenuController.instance.UpdateDailyRewardButton();
        }
    }
}
