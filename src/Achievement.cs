/*
 * Base asset for an achievement: a subclass subscribes a counter to some game event in Listen,
 * raises info.Value for each qualifying event and, once the count reaches requireActionCount,
 * marks info completed, flags the reward and fires Completed; Unlisten removes that subscription.
 */
using UnityEngine;
public class Achievement : ScriptableObject
{
    public string localizationKeyName;
    public string localizationKeyDescription;
    public Sprite sprite;

    [SerializeField]
    public int rewardMoney;

    [System.Serializable]
    public class AchievementSaveData
    {
        [SerializeField]
        private bool completed;

        [SerializeField]
        private int value;

        [SerializeField]
        private bool giveRewardToPlayer;

        public AchievementSaveData()
        {
            
        }

        public AchievementSaveData(bool completed, int value, bool giveRewardToPlayer)
        {
            this.completed = completed;
            this.value = value;
            this.giveRewardToPlayer = giveRewardToPlayer;
        }

        public bool Completed { get => completed; set => completed = value; }
        public int Value { get => value; set => this.value = value; }
        public bool GiveRewardToPlayer { get => giveRewardToPlayer; set => giveRewardToPlayer = value; }
    }

    public AchievementSaveData info;

    public event System.Action<Achievement> Completed;

    [SerializeField]
    [Tooltip("Сколько раз нужно выполнить действие")]
    protected int requireActionCount;

    public int RequireActionCount { get => requireActionCount; }

    protected void AchievementCompleted(Achievement achievement)
    {
        Completed?.Invoke(achievement);
    }

    /// <summary>
    /// Only fires Completed with this instance, the same as AchievementCompleted(this).
    /// </summary>
    public virtual void ApplyRewardForAchievement()
    {
        Completed?.Invoke(this);       
    }

    
    /// <summary>
    /// Empty by default, so a subclass that does not override it never advances.
    /// </summary>
    public virtual void Listen()
    {

    }

    public virtual void Unlisten()
    {

    }
}
