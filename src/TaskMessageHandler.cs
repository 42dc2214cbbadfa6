/*
 * Requests the task list and claims task rewards, then handles both replies. A successful claim
 * re-requests the task list so CoreDataManager gets fresh task state, then shows a popup whose
 * delegate reopens TaskAndAchievementUI.
 */
using UnityEngine;
public class TaskMessageHandler : MessageHandlerController
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public TaskMessageHandler()
        : base()
    { }
    /// <summary>
    /// 处理类销毁回调
    /// </summary>
    public override void DeInitialize()
    { }
    /// <summary>
    /// 处理类初始化回调
    /// </summary>
    public override void Initialize()
    { }
    /// <summary>
    /// 获取任务列表
    /// </summary>
    public static void SendGetTaskInfo()
    {
        // The message carries only a route string, with no fields.
        C2S_EmpytMessage task = new C2S_EmpytMessage("task/getInfos");
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(task));
    }
    /// <summary>
    /// 发送领取状态
    /// </summary>
    /// <param name="_taskId"></param>
    public static void SendGetReward(int _taskId)
    {
        C2S_GetReward _reward = new C2S_GetReward(_taskId);
        MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(_reward));
    }
    /// <summary>
    /// 初始化任务列表
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.TaskInfoInit)]
    public void TaskInfoInit(CustomMessageBase msg)
    {
        S2C_TaskInfo _curMsg = msg.DeSerialize<S2C_TaskInfo>();
        CoreDataManager.Instance.InitTaskInfo(_curMsg.taskInfos);
    }
    /// <summary>
    /// 领取结果
    /// </summary>
    /// <param name="msg"></param>
    [MessageHandler((ushort)MessageIDs.TaskReceiveResult)]
    public void RewardResut(CustomMessageBase msg)
    {
        S2C_TaskResult _curMsg = msg.DeSerialize<S2C_TaskResult>();
        if (_curMsg.success)
        {
            // The refresh is only sent here; the new list arrives later through TaskInfoInit,
            // which may come after the popup's delegate reopens the UI.
            SendGetTaskInfo();
            UIManager.GetUI<WarnManager>().ShowUp("领取成功", new EventDelegate(() =>
            {
                UIManager.GetUI<TaskAndAchievementUI>().ShowUp();
            }));
            

        }
        else
        {
            // A failed claim shows a fixed text with no detail from the reply.
            UIManager.GetUI<WarnManager>().ShowUp("error");
        }
    }
    
}
