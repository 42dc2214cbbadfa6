/*
 * Keeps the task definitions and the player's task progress in memory and turns them into client
 * messages. Definitions are built once from static data into taskMap. Each user's progress array
 * is built on first request from those definitions plus the saved taskDatas, cached in cachedTask,
 * and then changed in place by reward claims and by TaskUpdateListener. Game events enter through
 * the updateTask methods, which wrap their data in an EventData and dispatch it through
 * EventHandlerManager. The listener's handlers add to or overwrite the progress of matching tasks
 * and write the whole array back into the player's taskDatas.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerSimulation
{
    public class TaskManager
    {
        /// <summary>
        /// Creating it registers the listener's handlers with EventHandlerManager, so each
        /// TaskManager instance registers them again.
        /// </summary>
        private TaskUpdateListener taskUpdateListner;

        /// <summary>
        /// Null until getTaskInfos first builds it.
        /// </summary>
        private Dictionary<int, TaskInfo> taskMap;

        /// <summary>
        /// Once a user has an entry it is returned as is, so later changes to taskDatas are not
        /// read again for that user.
        /// </summary>
        private Dictionary<int, PlayerTaskInfo[]> cachedTask = new Dictionary<int, PlayerTaskInfo[]>();

        public TaskManager()
        {
            taskUpdateListner = new TaskUpdateListener();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if two static entries share a taskId.
        /// </summary>
        public Dictionary<int, TaskInfo> getTaskInfos()
        {
            if (taskMap == null)
            {
                taskMap = new Dictionary<int, TaskInfo>();
                foreach (var taskData in CoreStaticDataManager.instance.m_dicAllStaticTaskData)
                {
                    TaskInfo taskInfo = new TaskInfo(taskData.Value.preTaskId, taskData.Value.taskType, taskData.Value.conditionType, taskData.Value.conditionId, taskData.Value.conditionBehaviour, taskData.Value.conditionValue, taskData.Value.rewardType1, taskData.Value.rewardId1, taskData.Value.rewardNum1, taskData.Value.rewardType2, taskData.Value.rewardId2, taskData.Value.rewardNum2);
                    taskInfo.setTaskId(taskData.Value.taskId);
                    taskMap.Add(taskInfo.getTaskId(), taskInfo);
                }
            }
            return taskMap;
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an id that is not in the static task data.
        /// </summary>
        public TaskInfo geTaskInfo(int taskId)
        {
            if (taskMap == null)
            {
                getTaskInfos();
            }
            return taskMap[taskId];
        }

		/// <summary>
		/// True only when the first task with this id is completed and not yet rewarded. A
		/// non-numeric id, or an id absent from the array, gives false.
		/// </summary>
		public bool checkTaskCompleted(int userId, String requestTaskId)
		{
			int taskId = 0;
			if (int.TryParse(requestTaskId, out taskId))
			{
				getTaskInfos();
				PlayerTaskInfo[] playerTaskInfos = getPlayerTaskInfos(userId);
				foreach (PlayerTaskInfo pti in playerTaskInfos)
				{
					// The loop stops at the first entry with a matching id, whatever its state.
					if (pti != null && pti.getTaskInfo().getTaskId() == taskId)
					{
						if (!pti.isRewarded() && pti.getCompleted())
						{
							return true;
						}
						else
						{
							return false;
						}
					}
				}
			}
			return false;
		}

		public bool savePlayerTaskInfos(int userId)
		{
			PlayerTaskInfo[] pti = getPlayerTaskInfos(userId);
			return savePlayerTaskInfos(userId, pti);
		}

		/// <summary>
		/// Replaces the player's saved taskDatas with one entry per task in the array, so the array
		/// must hold every task, not just the changed ones.
		/// </summary>
		public bool savePlayerTaskInfos(int userId, PlayerTaskInfo[] playerTaskInfos)
		{
			PersistenceDataManager.Player.taskDatas.Clear();

			String processTaskIds = string.Empty;
			String processTaskProgress = String.Empty;
			String completedTaskIds = string.Empty;

			foreach(PlayerTaskInfo pti in playerTaskInfos)
			{
				if (pti.isRewarded())
				{
					completedTaskIds = completedTaskIds + pti.getTaskInfo().getTaskId() + ",";
				}
				else
				{
					processTaskIds = processTaskIds + pti.getTaskInfo().getTaskId() + ",";
					processTaskProgress = processTaskProgress + pti.getProgress() + ",";
				}

				POTaskData	taskData = new POTaskData();
				taskData.taskId = pti.getTaskInfo().getTaskId();
				taskData.progress = pti.getProgress();
				taskData.isReward = pti.isRewarded();
				taskData.targetProgress = pti.getTargetProgress();
				if (pti.getCompleted())
				{
					// A completed task is stored with progress exactly equal to its target, so any
					// progress beyond the target is not kept.
					taskData.progress = taskData.targetProgress;
				}

				PersistenceDataManager.Player.taskDatas.Add(taskData);
			}

			return true;
		}

        /// <summary>
        /// Starts every defined task at progress 0, then applies saved progress and reward state
        /// from the current player's taskDatas; saved entries whose taskId is no longer defined are
        /// ignored. The array is cached per userId and the same instance is handed to every caller.
        /// </summary>
        public PlayerTaskInfo[] getPlayerTaskInfos(int userId)
        {
            if (!cachedTask.ContainsKey(userId))
            {
                Dictionary<int, TaskInfo> allTasks = getTaskInfos();
                Dictionary<int, PlayerTaskInfo> pTaskInfos = new Dictionary<int, PlayerTaskInfo>();

                foreach (var item in allTasks)
                {
                    PlayerTaskInfo pti = new PlayerTaskInfo(item.Value, 0);
                    pTaskInfos.Add(item.Key, pti);
                }

				// Saved data comes from PersistenceDataManager.Player, not from a lookup by
				// userId.
				foreach(POTaskData taskData in PersistenceDataManager.Player.taskDatas)
				{
					if(pTaskInfos.ContainsKey(taskData.taskId))
					{
						PlayerTaskInfo pti = pTaskInfos[taskData.taskId];
						pti.setProgress(taskData.progress);
						pti.setRewarded(taskData.isReward);
					}
				}
                cachedTask.Add(userId, pTaskInfos.Values.ToArray());
                return cachedTask[userId];
            }
            else
            {
                return cachedTask[userId];
            }
        }

        //构建消息
        public MessageBase buildPlayerTaskMessage(PlayerTaskInfo[] playerTaskInfos)
        {
            // Lists only unrewarded tasks whose prerequisite is satisfied: either no task in this
            // array has the preTaskId, or that pre-task is rewarded. Example: task 2 with
            // preTaskId 1 stays hidden until task 1 is rewarded. Completed tasks report their
            // target as their current progress.
            Dictionary<int, PlayerTaskInfo> tasks = new Dictionary<int, PlayerTaskInfo>();
            for (int i = 0; i < playerTaskInfos.Length; i++)
            {
                PlayerTaskInfo task = playerTaskInfos[i];
                // Add throws if the array holds two entries with the same task id.
                tasks.Add(task.getTaskInfo().getTaskId(), task);
            }
            S2cTaskInfo s2cTaskInfo = new S2cTaskInfo();
            List<TaskInfoMessage> taskInfoMessages = new List<TaskInfoMessage>();
            for (int i = 0; i < playerTaskInfos.Length; i++)
            {
                PlayerTaskInfo pTaskInfo = playerTaskInfos[i];
                if (!pTaskInfo.isRewarded())
                {
                    int preTaskId = pTaskInfo.getTaskInfo().getPreTaskId();
                    bool show = false;
                    if (!show)
                    {
                        PlayerTaskInfo preTaskInfo = null;
                        tasks.TryGetValue(preTaskId, out preTaskInfo);
                        show = preTaskInfo == null;
                        if(!show)
                        {
                            show = preTaskInfo.isRewarded();
                        }
                    }
                    if (show)
                    {
                        TaskInfoMessage taskInfoMessage = new TaskInfoMessage(pTaskInfo.getTaskInfo().getTaskId(),
                            pTaskInfo.getCompleted() ? pTaskInfo.getTargetProgress() : pTaskInfo.getProgress(), pTaskInfo.getTargetProgress());
                        taskInfoMessages.Add(taskInfoMessage);
                    }
                }
            }
            s2cTaskInfo.setTaskInfos(taskInfoMessages);
            MessageBase messageBase = new MessageBase(MessageType.TASK_INFO, s2cTaskInfo);

            //清理资源
            tasks.Clear();
            return messageBase;
        }
		//请求任务奖励
		public PackageMessage getTaskReward(int userId, String taskId)
		{		
			// No completion or prior-claim check happens here; callers must do that first, as
			// TaskAction.get does through checkTaskCompleted.
			PackageMessage pm = new PackageMessage();
			// int.Parse throws FormatException for a non-numeric id, and geTaskInfo throws for an
			// unknown one, both before any state is changed.
			int taskid = int.Parse(taskId);
			TaskInfo task = geTaskInfo(taskid);
			//将对应的信息设置为奖励完成
			PlayerTaskInfo[] playerTaskInfos = getPlayerTaskInfos(userId);
			for (int i = 0; i < playerTaskInfos.Length; i++)
			{
				PlayerTaskInfo pti = playerTaskInfos[i];
				if (taskid == pti.getTaskInfo().getTaskId())
				{
					pti.setRewarded(true);
					break;
				}
			}
			//奖励逻辑
			List<UpdateItemData.ItemData> updateItem = new List<UpdateItemData.ItemData>();
			// Both reward slots are always passed on, whatever their type.
			// PlayerManager.updateItem applies them to the player and returns the changed
			// simple-info fields and bag items used below.
			updateItem.Add(new UpdateItemData.ItemData(task.getRewardType1(), task.getRewardId1(), task.getRewardNum1()));
			updateItem.Add(new UpdateItemData.ItemData(task.getRewardType2(), task.getRewardId2(), task.getRewardNum2()));
			UpdateItemData updateInfo = new UpdateItemData(userId, updateItem);
			updateInfo = ParkourManager.getPlayerManager().updateItem(PersistenceDataManager.Player, updateInfo);
			// Each update message is added only when its list is non-empty.
			if (updateInfo.updatePlayerSimpleInfo.Count > 0)
			{//推送信息更新消息
				pm.addMessage(ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateInfo.updatePlayerSimpleInfo));
			}
			if (updateInfo.updateItem.Count > 0)
			{//推送包裹更新消息
				pm.addMessage(ParkourManager.getPlayerManager().buildBagpackUpdateMessage(updateInfo.updateItem));
			}
			//将数据持久化
			savePlayerTaskInfos(userId, playerTaskInfos);
		    return pm;
		}

		//更新任务数据
		public void updateItemTask(UpdateItemData updateItemData){
			//例如：22222222 表示增加2222222积分金币；-1 表示减少一个金币
			foreach(UpdateItemData.ItemData itemData in updateItemData.updateItems){
				// Routes each currency change to a task event. ITEM entries are skipped, and
				// positive coin amounts feed the game-coin tasks while zero or negative coin
				// amounts are dropped. Positive energy-can amounts feed the shop-coin tasks; other
				// energy-can amounts go to updateCostShopCoins, which does nothing.
				if(itemData.itemType == GeneralConstant.ITEM){
					continue;
				}else if(itemData.itemType == GeneralConstant.COIN){
					if(itemData.itemNum > 0){
						updateTaskGetGameCoins(updateItemData.userId, itemData.itemNum);
					}
				}else if(itemData.itemType == GeneralConstant.ENERGYCAN){
					if(itemData.itemNum > 0){
						updateTaskGetShopCoins(updateItemData.userId, itemData.itemNum); 
					}else{
						updateCostShopCoins(updateItemData.userId, itemData.itemNum);
					}
				}
			}
		}

        /// <summary>
        /// Each updateTask method wraps its data in an EventData whose event code is that data's
        /// getTaskType() value, then hands it to EventHandlerManager.Excute; TaskUpdateListener
        /// registers its handlers under the CONDITION_TYPE constants.
        /// </summary>
        public void updateTaskGetHero(int udid, int roleId)
        {
            EventData<TaskGetHeroData> eventData = new EventData<TaskGetHeroData>();
            TaskGetHeroData getHeroData = new TaskGetHeroData();
            getHeroData.userId = udid;
            getHeroData.roleId = roleId;
            eventData.setEventCode(getHeroData.getTaskType());
            eventData.setParam(getHeroData);
            EventHandlerManager.Excute<TaskGetHeroData>(eventData);
        }

        public void updateTaskInfinityScore(int udid, int score)
        {
            EventData<TaskInfinityScoreCodeData> eventData = new EventData<TaskInfinityScoreCodeData>();
            TaskInfinityScoreCodeData scored = new TaskInfinityScoreCodeData();
            scored.userId = udid;
            scored.score = score;
            eventData.setEventCode(scored.getTaskType());
            eventData.setParam(scored);
            EventHandlerManager.Excute<TaskInfinityScoreCodeData>(eventData);
        }
		//更新关卡已完成任务数据
		public void updateTaskCompletedLevel(int udid, int levelId){
			EventData<TaskCompletedLevel> eventData = new EventData<TaskCompletedLevel>();
			TaskCompletedLevel taskCompletedLevelData = new TaskCompletedLevel();
			taskCompletedLevelData.userId = udid;
			taskCompletedLevelData.levelId = levelId;
			eventData.setEventCode(taskCompletedLevelData.getTaskType());
			eventData.setParam(taskCompletedLevelData);
			EventHandlerManager.Excute<TaskCompletedLevel>(eventData);
		}
		//更新排行榜任务
		public void updateTaskRankList(int udid, int rank){
			EventData<TaskRankingListData> eventData = new EventData<TaskRankingListData>();
			TaskRankingListData taskRankingData = new TaskRankingListData();
			taskRankingData.userId = udid;
			taskRankingData.rankLevel = rank;
			eventData.setEventCode(taskRankingData.getTaskType());
			eventData.setParam(taskRankingData);
			EventHandlerManager.Excute<TaskRankingListData>(eventData);
		}
		public void updateTaskVIPLevel(int udid, int vipLevel){
			EventData<TaskVIPLevelData> eventData = new EventData<TaskVIPLevelData>();
			TaskVIPLevelData taskVIPLevelData = new TaskVIPLevelData();
			taskVIPLevelData.userId = udid;
			taskVIPLevelData.vipLevel = vipLevel;
			eventData.setEventCode(taskVIPLevelData.getTaskType());
			eventData.setParam(taskVIPLevelData);
			EventHandlerManager.Excute<TaskVIPLevelData>(eventData);	
		}

        public void updateTaskHeroLevel(int udid, int roleId, int level)
        {
			EventData<TaskHeroLevelData> eventData = new EventData<TaskHeroLevelData>();
			TaskHeroLevelData taskHeroLevelData = new TaskHeroLevelData();
			taskHeroLevelData.userId = udid;
			taskHeroLevelData.roleId = roleId;
			taskHeroLevelData.level = level;
			eventData.setEventCode(taskHeroLevelData.getTaskType());
			eventData.setParam(taskHeroLevelData);
			EventHandlerManager.Excute<TaskHeroLevelData>(eventData);		
        }

		public void updateCostShopCoins(int udid, int shopCoins){
			//任务系统不做处理
		}

        public void updateTaskGetShopCoins(int udid, int shopCoins)
        {
            // Zero or negative amounts raise no event.
            if (shopCoins <= 0)
            {
                return;
            }
            EventData<TaskGetShopCoinsData> eventData = new EventData<TaskGetShopCoinsData>();
            TaskGetShopCoinsData shopCoinsData = new TaskGetShopCoinsData();
            shopCoinsData.shopCoins = shopCoins;
            shopCoinsData.userId = udid;
            eventData.setEventCode(shopCoinsData.getTaskType());
            eventData.setParam(shopCoinsData);
            EventHandlerManager.Excute<TaskGetShopCoinsData>(eventData);
        }

        public void updateTaskGetGameCoins(int udid, int gameCoins)
        {
            // Zero or negative amounts raise no event.
            if (gameCoins <= 0)
            {
                return;
            }
            EventData<TaskGetGameCoinsData> eventData = new EventData<TaskGetGameCoinsData>();
            TaskGetGameCoinsData gameCoinsData = new TaskGetGameCoinsData();
            gameCoinsData.gameCoins = gameCoins;
            gameCoinsData.userId = udid;
            eventData.setEventCode(gameCoinsData.getTaskType());
            eventData.setParam(gameCoinsData);
            EventHandlerManager.Excute<TaskGetGameCoinsData>(eventData);
        }
    }

	/// <summary>
	/// Each handler is looked up by name through reflection, and GetMethod returns null for a name
	/// that does not exist, so renaming a listed method breaks its registration without a compile
	/// error.
	/// </summary>
	public class TaskUpdateListener
	{
		public TaskUpdateListener()
		{
            EventHandlerManager.AddHandler(TaskConstant.CONDITION_TYPE_GET_HERO, this, typeof(TaskUpdateListener).GetMethod("updateGetHero"));
            EventHandlerManager.AddHandler(TaskConstant.CONDITION_TYPE_HERO_LEVEL, this, typeof(TaskUpdateListener).GetMethod("updateHeroLevel"));
			EventHandlerManager.AddHandler(TaskConstant.CONDITION_TYPE_INFINITY_SCORE, this, typeof(TaskUpdateListener).GetMethod("updateInfinityScore"));
			EventHandlerManager.AddHandler(TaskConstant.CONDITION_TYPE_RANKING_LIST, this, typeof(TaskUpdateListener).GetMethod("updateRankingList"));
            EventHandlerManager.AddHandler(TaskConstant.CONDITION_TYPE_VIP_LEVEL, this, typeof(TaskUpdateListener).GetMethod("updateVIPLevel"));
            EventHandlerManager.AddHandler(TaskConstant.CONDITION_TYPE_COMPLETE_LEVEL, this, typeof(TaskUpdateListener).GetMethod("updateCompleteLevel"));
			EventHandlerManager.AddHandler(TaskConstant.CONDITION_TYPE_GET_GAME_COINS, this, typeof(TaskUpdateListener).GetMethod("updateGetGameCoins"));
			EventHandlerManager.AddHandler(TaskConstant.CONDITION_TYPE_GET_SHOP_COINS, this, typeof(TaskUpdateListener).GetMethod("updateGetShopCoins"));
		}

		public void updateScore(TaskInfinityScoreCodeData updateData)
		{
			updatePlayerTaskInfo(updateData.userId, updateData.getTaskType(), updateData.levelId, updateData.score, updateData.isOverwrite());
		}

        public void updateGetHero(TaskGetHeroData updateData)
        {
            // Getting a hero counts as progress 1, keyed by roleId; whether it adds or overwrites
            // depends on isOverwrite from the event data.
            updatePlayerTaskInfo(updateData.userId, updateData.getTaskType(), updateData.roleId, 1, updateData.isOverwrite());
        }

        public void updateHeroLevel(TaskHeroLevelData updateData)
        {
            // Hero level is keyed by roleId, so a task with a non-zero conditionId only tracks
            // that one role.
            updatePlayerTaskInfo(updateData.userId, updateData.getTaskType(), updateData.roleId, updateData.level, updateData.isOverwrite());
        }

		public void updateInfinityScore(TaskInfinityScoreCodeData updateData)
		{
			updatePlayerTaskInfo(updateData.userId, updateData.getTaskType(), updateData.levelId, updateData.score, updateData.isOverwrite());
		}

		public void updateRankingList(TaskRankingListData updateData)
		{
			updatePlayerTaskInfo(updateData.userId, updateData.getTaskType(), updateData.levelId, updateData.rankLevel, updateData.isOverwrite());
		}

		public void updateVIPLevel(TaskVIPLevelData updateData)
		{
			// VIP level, game coins and shop coins pass conditionId 0, so they match only tasks
			// whose conditionId is 0.
			updatePlayerTaskInfo(updateData.userId, updateData.getTaskType(), 0, updateData.vipLevel, updateData.isOverwrite());
		}

        public void updateCompleteLevel(TaskCompletedLevel updateData)
        {
            updatePlayerTaskInfo(updateData.userId, updateData.getTaskType(), updateData.levelId, 1, updateData.isOverwrite());
        }

		public void updateGetGameCoins(TaskGetGameCoinsData updateData)
		{
			updatePlayerTaskInfo(updateData.userId, updateData.getTaskType(), 0, updateData.gameCoins, updateData.isOverwrite());
		}

		public void updateGetShopCoins(TaskGetShopCoinsData updateData)
		{
			updatePlayerTaskInfo(updateData.userId, updateData.getTaskType(), 0, updateData.shopCoins, updateData.isOverwrite());
		}

		/// <summary>
		/// Updates every unrewarded, incomplete task with the given condition type whose
		/// conditionId is 0 (meaning any) or equals the event's id. Overwrite sets the progress to
		/// the event value; otherwise the value is added, so progress 3 plus an event of 2 becomes
		/// 5. The array is the cached one from getPlayerTaskInfos, so changes are visible at once,
		/// and it is saved only if some task changed.
		/// </summary>
		public void updatePlayerTaskInfo(int userId, int conditionType, int conditionId, int progress, bool isOverwrite)
		{
			bool isUpdated = false;
			PlayerTaskInfo[] playerTaskInfos = ParkourManager.getTaskManager().getPlayerTaskInfos(userId);
			foreach (PlayerTaskInfo pti in playerTaskInfos)
			{
				bool updated = false;
				// Rewarded or already completed tasks are never touched, so progress stops at the
				// value that completed them.
				if (!pti.isRewarded() && !pti.getCompleted() && pti.getTaskInfo().getConditionType() == conditionType)
				{
					if (pti.getTaskInfo().getConditionId() == 0 || pti.getTaskInfo().getConditionId() == conditionId)
					{
						updated = true;
					}
				}
				if (updated)
				{
					if (isOverwrite)
					{
						pti.setProgress(progress);
					}
					else
					{
						pti.setProgress(progress + pti.getProgress());
					}
					isUpdated = true;
				}
			}
			if (isUpdated)
			{
				ParkourManager.getTaskManager().savePlayerTaskInfos(userId, playerTaskInfos);
			}
		}
	}
}
