/*
 * Level-failure panel. ShowUp reports the failed battle id to Umeng analytics, plays a scale-in
 * effect, fills in score and coins and starts a countdown coroutine. When the countdown drains the
 * bar to zero, a second button group (Obj_Btn02) appears; its again button hides the group and
 * restarts the countdown at 10 seconds. Back and PlayAgain release game data and reload MainScene,
 * leaving a loginAction that MainScene.LoginSuccess runs after the reload. Hide resets the
 * countdown length, the pay flag and the view flag.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 游戏界面——失败界面
/// </summary>
public class GameFailUI
{
    GameObject m_thisObj;
    UIItemManager m_uiItemManager;

    /// <summary>
    /// Cleared by Hide; TimeDown checks it on every step and stops once the panel is hidden.
    /// </summary>
    private bool isInThisView = false;
    /// <summary>
    /// Seconds for the next countdown: 3 by default and after each Hide, and 10 after closePop.
    /// </summary>
    private float loadTime = 3;
    private bool isInPay = false;

    public GameFailUI()
    {
        GameObject obj = Resources.Load<GameObject>("UI/MainGame/GameFailUI");
        m_thisObj = NGUITools.AddChild(GameObject.Find("UI Root"), obj);
        m_uiItemManager = m_thisObj.GetComponent<UIItemManager>();


        m_uiItemManager["Btn_BuyPack"] = new EventDelegate(delegate()
        {
            BuyPack();
        });

        m_uiItemManager["Btn_Back02"] = new EventDelegate(delegate()
        {
            Back();
        });
        m_uiItemManager["Btn_Again"] = new EventDelegate(delegate()
        {
            PlayAgain();
        });
        m_uiItemManager["Btn_Close"] = new EventDelegate(delegate()
        {
            Back();
        });
        m_uiItemManager["Btn_Again02"] = new EventDelegate(delegate()
        {
            closePop();
        });
        loadTime = 3f;
    }


    public void ShowUp()
    {
        Umeng.GA.FailLevel(CoreDataManager.Instance.BattleData.id.ToString());
        isInThisView = true;
        (m_uiItemManager["Obj_Btn02"] as GameObject).SetActive(false);
        UIAnimationManager.Instance.Effect_ViewTwScale(m_thisObj);
        Init();
    }



    public void Hide()
    {
        loadTime = 3f;
        isInPay = false;
        isInThisView = false;
        m_thisObj.SetActive(false);
    }

    private void Init()
    {
        m_uiItemManager["Label_Score"] = CoreDataManager.FinalScore.score;
        m_uiItemManager["Label_BaseCoin"] = CoreDataManager.FinalScore.coin;
        m_uiItemManager.StartCoroutine(TimeDown(loadTime));
    }
    private void Back()
    {
        if (CoreDataManager.Instance.BattleData.type == (int)eBattleType.EndlessBattle)
        {
            GameManager.instance.ReleaseGameData();
            Application.LoadLevel("MainScene");
        }
        else
        {
            GameManager.instance.ReleaseGameData();
            Application.LoadLevel("MainScene");
            // The action is set after LoadLevel is requested, but the scene switch happens later,
            // so the action is in place when MainScene runs LoginSuccess.
            CoreDataManager.Instance.loginAction = UIManager.Instance.LoginShowBattleMap;
        }

    }
    private void PlayAgain()
    {
        // Retrying needs at least CONST_DATA.BATTLE_COST_POWER energy; otherwise a warning is
        // shown and the scene stays as it is.
        if (CoreDataManager.PlayerInfoData.power < CONST_DATA.BATTLE_COST_POWER)
        {
            UIManager.GetUI<WarnManager>().ShowUp("体力值不足");
        }
        else
        {
            GameManager.instance.ReleaseGameData();
            Application.LoadLevel("MainScene");
            CoreDataManager.Instance.loginAction = UIManager.Instance.LoginRePlayBattle;
        }

    }

    private void ShowBtn02()
    {

        (m_uiItemManager["Obj_Btn02"] as GameObject).SetActive(true);
    }
    private void BuyPack()
    {
        if (!isInThisView && !isInPay)
        {
            return;
        }
        isInPay = true;
        IAPController.instance.Pay(50002);
    }

    IEnumerator TimeDown(float _maxTime)
    {
        if (!isInThisView)
        {
            yield break;
        }
        float maxTime = _maxTime;
        float time = maxTime;
        // Counts down from _maxTime by Time.deltaTime on each resume and sets the bar to the
        // remaining fraction. With 3 seconds, the bar reads 0.5 after 1.5 seconds. Hiding the
        // panel ends the loop without revealing the buttons.
        while (time > 0)
        {
            if (!isInThisView)
            {
                yield break;
            }
            time -= Time.deltaTime;
            m_uiItemManager["FillAmt_Bar"] = (time / maxTime);
            yield return new WaitForFixedUpdate();
        }
        ShowBtn02();
    }
    private void closePop()
    {
        // The retry period after dismissing is 10 seconds and stays at 10 until Hide resets it to
        // 3.
        loadTime = 10;
        (m_uiItemManager["Obj_Btn02"] as GameObject).SetActive(false);
        m_uiItemManager.StartCoroutine(TimeDown(loadTime));
    }
}
