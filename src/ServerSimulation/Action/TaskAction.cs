/*
 * Handles the client's two task requests and returns JSON. getInfos asks TaskManager for the
 * current player's task array and serializes the visible-task message built from it. get parses a
 * taskId and grants the reward only when TaskManager reports that task completed and not yet
 * rewarded. On success a TASK_RESULT message is appended to the reward package.
 */
using System;
using LitJson;

namespace ServerSimulation.Action
{
    public class TaskAction : ServerHandlerController
    {
        public TaskAction()
        {
        }
        [ServerHandler("task/getInfos")]
        public string getInfos(String param)
        {      
            MessageBase messageBase = ParkourManager.getTaskManager().buildPlayerTaskMessage(ParkourManager.getTaskManager().getPlayerTaskInfos(PersistenceDataManager.Player.id));
            return ToJsonString(messageBase);
        }

        [ServerHandler("task/get")]
        public String get(String param)
        {
            JsonData jd = JsonMapper.ToObject(param);
            String requestTaskId = jd["taskId"].ToString();
            TaskManager manager = ParkourManager.getTaskManager();
            // The completion check has to come first, because getTaskReward marks the task
            // rewarded and grants its items without checking anything itself.
            bool isCompleted = manager.checkTaskCompleted(udid, requestTaskId);
            if (isCompleted)
            {
                PackageMessage pm = manager.getTaskReward(udid, requestTaskId);
                S2cTaskResult result = new S2cTaskResult();
                result.setSuccess(true);
                result.setTaskId(int.Parse(requestTaskId));
                MessageBase mb = new MessageBase(MessageType.TASK_RESULT, result);
                pm.addMessage(mb);
                return ToJsonString(pm);
            }
            else
            {
                S2cTaskResult result = new S2cTaskResult();
                result.setSuccess(false);
                // A refused request reports task id 0 rather than the id that was requested.
                result.setTaskId(0);
                MessageBase mb = new MessageBase(MessageType.TASK_RESULT, result);
                return ToJsonString(mb);
            }
        }
    }
}
