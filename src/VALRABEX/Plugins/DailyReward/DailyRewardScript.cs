/*
 * Tracks a daily login reward streak in PlayerPrefsEx: the date of the last claim, the current day
 * number, a claimed flag and a countdown start. CheckDailyReward compares the field now with the
 * last claim to decide availability or reset the streak. ApplyReward advances the streak, and
 * CheckAndShow opens the reward screen through MenuController. Static helpers give the time left
 * until the next reward, DailyRewardText prints these values for a debug panel, and debug buttons
 * move now forward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OneLine;

namespace VALRABEX.Plugins.DailyReward
{
    public class DailyRewardScript : MonoBehaviour
    {
        public GameObject screen_Daily;
        public bool showAtStart = true;
        public bool showDebugPanel = false;

        private static readonly int countDayReward = 7;
        /// <summary>
        /// Set in Awake to the length of RewardsList; until then it is 0, so rewardDaysCount reads
        /// as 1.
        /// </summary>
        public static int CountDayReward
        {
            get; private set;
        }

        public int money
        {
            get { return PlayerPrefsEx.GetInt("money", 0); }
            set { PlayerPrefsEx.SetInt("money", value); }
        }


        [OneLine.OneLine]
        public List<RewardForDay> RewardsList = new List<RewardForDay>();

        [ContextMenu("InitReward")]
        public void InitReward()
        {
            RewardsList.Clear();
            for (int i = 0; i < 20; i++)
            {
                RewardsList.Add(new RewardForDay("Day " + (i + 1), (i + 1) * 50));
            }
        }

        #region DailyReward

        public static DateTime lastDailyReward
        {
            // With no saved value this returns today, so a fresh install sees zero days since the
            // last reward.
            get { return PlayerPrefsEx.GetDateTime("CheckDailyReward", DateTime.Today); }
            set { PlayerPrefsEx.SetDateTime("CheckDailyReward", value); }
        }


        public static bool isDailyRewardAvaliable = false;

        public DateTime now;

        public static DateTime nextDailyReward
        {
            get
            {
                return lastDailyReward.AddDays(1);
            }
        }

        private DateTime NextClaimDay;


        public static int rewardDaysCount
        {
            get
            {
                // Stored day numbers start at 1. A value beyond the number of configured rewards
                // wraps back to 1, e.g. 8 with seven rewards reads as 1.
                int day = PlayerPrefsEx.GetInt("CheckDailyRewardDays", 1);
                // Clamp rewardDaysCount
                if (day > CountDayReward) { day = 1; }
                return day;
            }
            set { PlayerPrefsEx.SetInt("CheckDailyRewardDays", value); }
        }

        public static DateTime nextCountdownStart
        {
            get { return PlayerPrefsEx.GetDateTime("nextCountdownStart", DateTime.Now); }
            set { PlayerPrefsEx.SetDateTime("nextCountdownStart", value); }
        }


        public static bool isDailyRewardClaimed
        {
            get { return PlayerPrefsEx.GetBool("IsDailyRewardClaimed", false); }
            set { PlayerPrefsEx.SetBool("IsDailyRewardClaimed", value); }
        }

        #endregion

        private static DailyRewardScript _instance;
        public static DailyRewardScript instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<DailyRewardScript>();
                }
                return _instance;
            }
        }

        #region DebugPanel
        [Header("Debug Panel")]
        public GameObject debugPanel;
        public bool isDebugOpen = false;

        #endregion

        ScreenDailyReward screenDailyReward;

        // Use this for initialization
        void Awake()
        {
            // now is midnight of the current date, so day differences are whole days unless the
            // debug buttons add hours.
            now = DateTime.Today;
            CountDayReward = RewardsList.Count;
        }

        void Start()
        {
            if (showAtStart || showDebugPanel)
            {
                CheckAndShow();
            }
        }

        public void CheckAndShow()
        {
            if (CheckDailyReward())
            {
                Debug.Log("OPEN DAILY");
                MenuController.instance.OpenScreenDailyReward();
            }
        }

        /// <summary>
        /// Three cases. If at least a day has passed since a claimed reward, the next reward opens
        /// and the claimed flag clears. Otherwise, within two days, the reward is available only if
        /// it is not yet claimed. Beyond two days with no claim, the streak resets to day 1.
        /// Because the first case writes the flag, a second call can fall into the reset: with the
        /// last claim five days ago at day 3, the first call reports available and the next resets
        /// to day 1.
        /// </summary>
        public bool CheckDailyReward()
        {
            var _lastDailyReward = lastDailyReward;

            var sinceLastReward = now - _lastDailyReward;

            int _rewardDaysCount = rewardDaysCount;

            // On a fresh install, zero days and an unclaimed flag land in the second branch, so a
            // reward is offered at once.
            if (sinceLastReward.TotalDays >= 1d && isDailyRewardClaimed == true)
            {
                isDailyRewardAvaliable = true;
                isDailyRewardClaimed = false;
            }
            else if (sinceLastReward.TotalDays <= 2d)
            {
                if (isDailyRewardClaimed == false)
                {
                    isDailyRewardAvaliable = true;
                }
                else
                {
                    isDailyRewardAvaliable = false;
                }
            }
            else
            {
                _rewardDaysCount = 1;
                rewardDaysCount = _rewardDaysCount;
                isDailyRewardAvaliable = true;
                Debug.Log("RESET DAILY REWARD");
            }

            return isDailyRewardAvaliable;
        }

        public void ApplyReward()
        {
            // Reruns the check, then increments the day (for example 1 to 2), records now as the
            // claim date and marks it claimed. A second call on the same day finds the reward
            // claimed within two days and changes nothing.
            if (CheckDailyReward())
            {
                var _rewardDaysCount = rewardDaysCount;
                _rewardDaysCount += 1;

                lastDailyReward = now;

                rewardDaysCount = _rewardDaysCount;

                isDailyRewardClaimed = true;
            }
        }

        public RewardForDay GetRewardDay()
        {
            // rewardDaysCount is 1-based, so day 1 maps to index 0; the clamp keeps the index
            // inside the list, which must not be empty.
            int day = rewardDaysCount - 1;
            return RewardsList[Mathf.Clamp(day, 0, RewardsList.Count - 1)];
        }

        /// <summary>
        /// These helpers use DateTime.Now rather than the field now, so the debug day and hour
        /// buttons do not affect them.
        /// </summary>
        public static bool IsRewardAvailable()
        {
            return GetTimeToReward().TotalSeconds <= 0;
        }

        public static bool IsCountingDown()
        {
            // Counting down means the next reward is still in the future while the saved countdown
            // start has already passed.
            return GetTimeToReward().TotalSeconds > 0 && GetTimeToCountdown().TotalSeconds <= 0;
        }

        public static TimeSpan GetTimeToReward()
        {
            // Negative once the reward time has passed; a claim stamped at yesterday's midnight
            // makes the next reward due at today's midnight.
            return nextDailyReward.Subtract(DateTime.Now);
        }

        public static TimeSpan GetTimeToCountdown()
        {
            return nextCountdownStart.Subtract(DateTime.Now);
        }

        #region DebugActions

        /// <summary>
        /// Each debug action caches the ScreenDailyReward from screen_Daily and acts only in debug
        /// builds.
        /// </summary>
        public void OnClearPrefs()
        {
            if (screenDailyReward == null)
            {
                screenDailyReward = screen_Daily.GetComponent<ScreenDailyReward>();
            }
            if (Debug.isDebugBuild)
            {
                // Clears every key in PlayerPrefs, not only the ones this script uses.
                PlayerPrefs.DeleteAll();
            }
        }

        public void OnResetClick()
        {
            if (screenDailyReward == null)
            {
                screenDailyReward = screen_Daily.GetComponent<ScreenDailyReward>();

            }
            if (Debug.isDebugBuild)
            {
                screenDailyReward.UpdateTableReward();
                screenDailyReward.UpdatePaneGetReward();
            }
        }

        public void OnAddDayClick()
        {
            if (screenDailyReward == null)
            {
                screenDailyReward = screen_Daily.GetComponent<ScreenDailyReward>();
            }
            if (Debug.isDebugBuild)
            {
                // Simulated time moves only the field now; the check then reruns and the screen
                // tables refresh.
                now = now.AddDays(1.0);
                CheckAndShow();
                screenDailyReward.UpdateTableReward();
                screenDailyReward.UpdatePaneGetReward();
            }

        }

        public void OnAddHourClick()
        {
            if (screenDailyReward == null)
            {
                screenDailyReward = screen_Daily.GetComponent<ScreenDailyReward>();
            }
            if (Debug.isDebugBuild)
            {
                now = now.AddHours(1.7);
                CheckAndShow();

                screenDailyReward.UpdateTableReward();
                screenDailyReward.UpdatePaneGetReward();
            }

        }
        #endregion
    }

    [System.Serializable]
    public class RewardForDay
    {
        public string NameReward;
        public int countOfReward;

        public RewardForDay(string NameReward, int countOfReward)
        {
            this.NameReward = NameReward;
            this.countOfReward = countOfReward;
        }
    }

    public class DailyRewardText : VALRABEX.Utils.RunOnState
    {
        public enum InfoType
        {
            Money,
            TimeToReward,
            TimeToCountdown,
            Now,
            lastDailyReward,
            nextDailyReward,
            nextCountdownStart,
            rewardDaysCount,
        }

        private UnityEngine.UI.Text _text;

        private TimeSpan time;

        public InfoType currentType;

        /// <summary>
        /// new hides the base Awake, which is still called first; then the Text on this object is
        /// cached.
        /// </summary>
        public new void Awake()
        {
            base.Awake();
            if (_text == null)
            {
                _text = GetComponent<UnityEngine.UI.Text>();
            }
        }

        public override void RunMethod()
        {
            switch (currentType)
            {
                case InfoType.Money:
                    // Money is read through instance, so a DailyRewardScript must exist in the
                    // scene.
                    _text.text = string.Format("Money {0}", DailyRewardScript.instance.money.ToString());
                    break;
                case InfoType.TimeToReward:

                    time = DailyRewardScript.GetTimeToReward();
                    // Only the hours, minutes and seconds components are printed, so whole days
                    // are dropped: 1 day 2 hours shows as 02:00:00.
                    _text.text = string.Format("TimeToReward: {0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
                    break;
                case InfoType.TimeToCountdown:

                    time = DailyRewardScript.GetTimeToCountdown();
                    _text.text = string.Format("TimeToCountdown: {0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
                    break;
                case InfoType.Now:

                    _text.text = string.Format("Now: {0}", DailyRewardScript.instance.now.ToString());
                    break;
                case InfoType.lastDailyReward:

                    _text.text = string.Format("lastDailyReward: {0}", DailyRewardScript.lastDailyReward.ToString());
                    break;
                case InfoType.nextDailyReward:

                    _text.text = string.Format("nextDailyReward: {0}", DailyRewardScript.nextDailyReward.ToString());
                    break;
                case InfoType.nextCountdownStart:

                    _text.text = string.Format("nextCountdownStart: {0}", DailyRewardScript.nextCountdownStart.ToString());
                    break;
                case InfoType.rewardDaysCount:

                    _text.text = string.Format("rewardDaysCount: {0}", DailyRewardScript.rewardDaysCount);
                    break;
                default:
                    break;
            }
        }
    }
}
