/*
 * Holds task definitions and per-player progress. TaskInfo keeps one table row: a prerequisite
 * task, a condition (type, id, behaviour, target value) and two reward slots, each with a type, id
 * and count. PlayerTaskInfo pairs a definition with a progress number and a rewarded flag. It
 * judges completion by comparing progress with the condition value in the way the behaviour code
 * selects. The Task*Data records each return a TaskConstant condition type and a fixed isOverwrite
 * value.
 */
namespace ServerSimulation
{
    //任务填表定义
    public class TaskInfo
    {
        private int taskId;
        private int preTaskId;
        private int conditionType;
        private int conditionId;
        private int conditionBehaviour;
        private int conditionValue;
        /// <summary>
        /// Two reward slots, each with a type, id and count. The getters below return them
        /// unchanged.
        /// </summary>
        private int rewardType1;
        private int rewardId1;
        private int rewardNum1;
        private int rewardType2;
        private int rewardId2;
        private int rewardNum2;

        /// <summary>
        /// taskId is not set here; it stays 0 until setTaskId is called.
        /// </summary>
        public TaskInfo(int preTaskId, int taskType, int conditionType, int conditionId, int conditionBehaviour, int conditionValue,
            int rewardType1, int rewardId1, int rewardNum1, int rewardType2, int rewardId2, int rewardNum2)
        {
            this.preTaskId = preTaskId;
            this.conditionType = conditionType;
            this.conditionId = conditionId;
            this.conditionBehaviour = conditionBehaviour;
            this.conditionValue = conditionValue;
            this.rewardType1 = rewardType1;
            this.rewardId1 = rewardId1;
            this.rewardNum1 = rewardNum1;
            this.rewardType2 = rewardType2;
            this.rewardId2 = rewardId2;
            this.rewardNum2 = rewardNum2;
        }

        public void setTaskId(int taskId) { this.taskId = taskId; }
        public int getTaskId() { return taskId; }
        public int getPreTaskId() { return preTaskId; }
        public int getConditionType() { return conditionType; }
        public int getConditionId() { return conditionId; }
        public int getConditionBehaviour() { return conditionBehaviour; }
        public int getConditionValue() { return conditionValue; }
        public int getRewardType1() { return rewardType1; }
        public int getRewardId1() { return rewardId1; }
        public int getRewardNum1() { return rewardNum1; }
        public int getRewardType2() { return rewardType2; }
        public int getRewardId2() { return rewardId2; }
        public int getRewardNum2() { return rewardNum2; }
    }

    //玩家的任务进度
    public class PlayerTaskInfo
    {
        private TaskInfo taskInfo;
        private int progress;
        /// <summary>
        /// Starts false for every new progress record.
        /// </summary>
        private bool rewarded;

        public PlayerTaskInfo(TaskInfo taskInfo, int progress)
        {
            this.taskInfo = taskInfo;
            this.progress = progress;
        }

        public TaskInfo getTaskInfo() { return taskInfo; }
        public int getProgress() { return progress; }
        public void setProgress(int progress) { this.progress = progress; }
        public bool isRewarded() { return rewarded; }
        public void setRewarded(bool rewarded) { this.rewarded = rewarded; }
        /// <summary>
        /// The target is the definition's condition value.
        /// </summary>
        public int getTargetProgress() { return taskInfo.getConditionValue(); }

        //按条件行为比较进度与目标(小于类条件如排名，0 表示没有)
        public bool getCompleted()
        {
            int target = getTargetProgress();
            // Behaviour 1 needs progress strictly above the target, and 3 needs an exact match.
            // Behaviours 4 and 5 treat 0 as having no result. With target 10, a progress of 10
            // passes 5 but not 4, and 0 passes neither. Any other code needs at least the target.
            switch (taskInfo.getConditionBehaviour())
            {
                case 1: return progress > target;
                case 3: return progress == target;
                case 4: return progress > 0 && progress < target;
                case 5: return progress > 0 && progress <= target;
                default: return progress >= target;
            }
        }
    }

    /// <summary>
    /// Each record carries a user id plus its own values. getTaskType links the record to the
    /// matching condition type.
    /// </summary>
    public class TaskGetHeroData
    {
        public int userId;
        public int roleId;
        /// <summary>
        /// true for hero, hero-level, endless-score, ranking and VIP records.
        /// </summary>
        public int getTaskType() { return TaskConstant.CONDITION_TYPE_GET_HERO; }
        public bool isOverwrite() { return true; }
    }

    public class TaskHeroLevelData
    {
        public int userId;
        public int roleId;
        public int level;
        public int getTaskType() { return TaskConstant.CONDITION_TYPE_HERO_LEVEL; }
        public bool isOverwrite() { return true; }
    }

    public class TaskInfinityScoreCodeData
    {
        public int userId;
        public int score;
        public int levelId;
        public int getTaskType() { return TaskConstant.CONDITION_TYPE_INFINITY_SCORE; }
        public bool isOverwrite() { return true; }
    }

    public class TaskCompletedLevel
    {
        public int userId;
        public int levelId;
        public int getTaskType() { return TaskConstant.CONDITION_TYPE_COMPLETE_LEVEL; }
        /// <summary>
        /// false here and for both coin records.
        /// </summary>
        public bool isOverwrite() { return false; }
    }

    public class TaskRankingListData
    {
        public int userId;
        public int rankLevel;
        public int levelId;
        public int getTaskType() { return TaskConstant.CONDITION_TYPE_RANKING_LIST; }
        public bool isOverwrite() { return true; }
    }

    public class TaskVIPLevelData
    {
        public int userId;
        public int vipLevel;
        public int getTaskType() { return TaskConstant.CONDITION_TYPE_VIP_LEVEL; }
        public bool isOverwrite() { return true; }
    }

    public class TaskGetShopCoinsData
    {
        public int userId;
        public int shopCoins;
        public int getTaskType() { return TaskConstant.CONDITION_TYPE_GET_SHOP_COINS; }
        public bool isOverwrite() { return false; }
    }

    public class TaskGetGameCoinsData
    {
        public int userId;
        public int gameCoins;
        public int getTaskType() { return TaskConstant.CONDITION_TYPE_GET_GAME_COINS; }
        public bool isOverwrite() { return false; }
    }
}
