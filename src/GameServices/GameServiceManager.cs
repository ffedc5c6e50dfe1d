using UnityEngine;
using System;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

namespace GameServices
{
    public class GameServiceManager : Singleton<GameServiceManager>
    {
        private IGameService ActiveService;

        public IAchievementsController AchievementsController
        {
            get
            {
                return achievementsController;
            }
        }
        private IAchievementsController achievementsController;

        public ILeaderboardController LeaderboardController
        {
            get
            {
                return leaderboardController;
            }
        }
        private ILeaderboardController leaderboardController;

        public bool IsAutheticated
        {
            get
            {
                return ActiveService != null && ActiveService.IsAuthenticated;
            }
        }
        // Use this for initialization
        void Start()
        {
            DontDestroyOnLoad(gameObject);

            Debug.Log("GameServiceManager started!");
        }

        public void Auth(Action<bool> onComplete)
        {
#if FAKE_GOOGLE
            ActiveService = new FakeService();
#else
            ActiveService = new GooglePlayService();
#endif
            ActiveService.Auth(onComplete);
        }

        public void SetAchievementsController(IAchievementsController achController)
        {
            achievementsController = achController;
        }

        public void SetLeaderboardController(ILeaderboardController leaderboardController)
        {
            this.leaderboardController = leaderboardController;
        }

        /// <summary>
        /// Send in game id achievment
        /// </summary>
        /// <param name="achievementId">Game id achievement</param>
        /// <param name="percentProgress">Progress of achievement in percentage</param>
        public void ReportProgress(string achievementId, float percentProgress)
        {
            if (ActiveService != null && ActiveService.IsAuthenticated)
            {
                StartCoroutine(ActiveService.ReportAchievementProgress(achievementId, percentProgress));
            }
        }

        /// <summary>
        /// Show base unity achievements
        /// </summary>
        public static void ShowAchievements()
        {
			if(!Social.localUser.authenticated)
			{
                Debug.Log("User didn't authenticate! Try auth..");
				Instance.Auth((bool result)=>
				{
					if(!result)
					{
						Debug.Log("User didn't authenticate! Cancel.");
					}
					else
					{
						Debug.Log("ShowAchievementsUI start!");
						Social.ShowAchievementsUI();
					}
				});
			} else 
			{
            	Debug.Log("ShowAchievementsUI start!");
            	Social.ShowAchievementsUI();
			}
        }

        /// <summary>        
        /// Activate inactive achievment
        /// </summary>
        /// <param name="achievementId">Game id achievment</param>
        public void ActivateAchievement(string achievementId)
        {
            if (ActiveService != null && ActiveService.IsAuthenticated)
            {
                StartCoroutine(ActiveService.ActivateAchievement(achievementId));
            }
        }


        /// <summary>
        /// Load leaderboard scores info
        /// </summary>
        /// <param name="maxRange">Max current scores in return callback method</param>
        /// <param name="onlyFriends">Only friends iinfo</param>
        /// <param name="timeScope">Time scope of lederbord</param>
        /// <param name="onComplete">Loading complete callback</param>
        public void LoadLeaderboard(string leaderboardGameId, int maxRange, bool onlyFriends, TimeScope timeScope, Action<ILeaderboard, IScore> onComplete)
        {
            if (ActiveService != null && ActiveService.IsAuthenticated)
            {
                StartCoroutine(ActiveService.LoadLeaderboard(leaderboardGameId, maxRange, onlyFriends, timeScope, onComplete));
            }
            else
            {
                Debug.Log("Game service didn't authenticate!");
                onComplete(null, null);
            }
        }

        /// <summary>        
        /// Send in game id leaderboard scores
        /// </summary>
        /// <param name="leaderboardGameId">Game id leaderboard</param>
        /// <param name="scores">Scores info</param>
        public void ReportScore(string leaderboardGameId, int scores, Action<bool> onComplete)
        {
            if (ActiveService != null && ActiveService.IsAuthenticated)
            {
                StartCoroutine(ActiveService.ReportScore(leaderboardGameId, scores, onComplete));
            }
            else
            {
                Debug.Log("Game service didn't authenticate!");
                onComplete(false);
            }
        }

        /// <summary>
        /// Show base unity leaderboards
        /// </summary>
        public static void ShowLeaderboard()
        {
			if(!Social.localUser.authenticated)
			{
                Debug.Log("User didn't authenticate! Try auth..");
				Instance.Auth((bool result)=>
				{
					if(!result)
					{
						Debug.Log("User didn't authenticate! Cancel.");
					}
					else
					{
						Debug.Log("ShowLeaderboardUI start!");
						Social.ShowLeaderboardUI();
					}
				});
			} else 
			{
                Debug.Log("ShowLeaderboardUI start!");
                Social.ShowLeaderboardUI();
			}
        }
    }
}
