/*
 * Drives the new-player guide. The current step lives in CoreDataManager.GuidanceIndex, and
 * GuideanceEnter stores each step and reports it to the server before it changes the UI. Steps up
 * to 5 show the main screen with only the start button active, step 6 hides the input mask, and
 * the claim button from ShowNoviceReward jumps to the final step, which IsInGuidance treats as
 * finished.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手引导的步骤事件
/// </summary>
public enum GuidEventHappen
{
    Game10OK = 10,//引导关卡完成
}

/// <summary>
/// 新手引导：步骤即玩家的 rookie（1~5 主界面，6 引导关卡中，10 引导关卡完成，11 领新手礼包、引导结束），每步报给服务器
/// </summary>
public class Guidance
{
    public static Guidance instance = new Guidance();

    public bool IsInGuidance
    {
        // Both 0 and MAX_GUAIDANCE_INDEX count as outside the guide, so reaching the last step
        // ends it.
        get { return CoreDataManager.Instance.GuidanceIndex > 0 && CoreDataManager.Instance.GuidanceIndex < CONST_DATA.MAX_GUAIDANCE_INDEX; }
    }

    /// <summary>
    /// 进入引导的某一步
    /// </summary>
    public void GuideanceEnter(int _step)
    {
        CoreDataManager.Instance.GuidanceIndex = _step;
        PlayerMessageHandler.SendGuidanceIndex(_step);
        if (_step <= 5)
        {
            //主界面：开始 → 战前商店（随机buff免费）→ 出发进入引导关卡；引导层挡住其余按钮，只留开始按钮
            UIManager.GetUI<LoginViewUI>().Hide();
            UIManager.GetUI<MainSceneBottomUI>().ShowUp();
            UIManager.GetUI<MainSceneTopUI>().ShowUp();
            foreach (UIEventTrigger btn in GameObject.Find("UI Root").GetComponentsInChildren<UIEventTrigger>())
                btn.gameObject.SetActive(btn.gameObject == UIManager.GetUI<MainSceneBottomUI>().StartBtn);
        }
        else if (_step == 6)
        {
            //引导关卡开场结束，去掉开场时挡点击的遮罩
            DestoryCamera();
        }
    }

    /// <summary>
    /// 不在引导中：去掉引导挡点击的遮罩
    /// </summary>
    public void DestoryCamera()
    {
        if (UIManager.isContian<MaskViewManager>()) UIManager.GetUI<MaskViewManager>().Hide();
    }

    /// <summary>
    /// 新手礼包（星数为0的星级奖励）；领取即引导结束，服务器发奖
    /// </summary>
    public void ShowNoviceReward()
    {
        // Only the first novice reward entry is read.
        StaticStarRewardData data = CoreStaticDataManager.instance.m_lstStaticNoviceRewardData[0];
        int[,] rewards = { { data.reward1Type, data.reward1Id, data.reward1Number }, { data.reward2Type, data.reward2Id, data.reward2Number }, { data.reward3Type, data.reward3Id, data.reward3Number } };
        List<string> sprites = new List<string>();
        List<int> counts = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            // A reward type of 0 marks an empty slot and is skipped, which keeps sprites and
            // counts the same length and in step.
            if (rewards[i, 0] == 0) continue;
            sprites.Add(new UIIconData().IconSpriteName(rewards[i, 1], (eMallType)rewards[i, 0]));
            counts.Add(rewards[i, 2]);
        }
        UIManager.GetUI<RewardViewUI>().ShowUp(CoreStaticDataManager.instance.GetDescriptionByID(data.description).description, "领取",
            new EventDelegate(() => GuideanceEnter(CONST_DATA.MAX_GUAIDANCE_INDEX)), sprites, counts);
    }
}
