/*
 * Keeps one lazily created object per UI type in a static dictionary and runs the energy recovery
 * countdown on the main scene's top bar. GetUI returns the cached object for a type, or creates
 * one with the type's parameterless constructor. HideAllUI and HideSomeUI call each cached
 * object's Hide method through reflection, while RemoveOneUI drops an entry without hiding it.
 * Awake publishes the component as Instance, and OnDestroy empties the cache, so a later GetUI
 * creates fresh objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

public class UIManager : MonoBehaviour {
    public static UIManager Instance;

    static object lastViewUI = null;

    /// <summary>
    /// The cache is static, so every UIManager component shares it, and each GetUI&lt;T&gt; call
    /// for the same T returns the same object.
    /// </summary>
    static System.Collections.Generic.Dictionary<System.Type, object> ui_Dic = new System.Collections.Generic.Dictionary<System.Type, object>();

    //回体力倒计时
    public float CurrTime=0;
    int lastTime = 0;

    public void Awake()
    {
        Instance = this;       
    }

    /// <summary>
    /// 判断是否包含某种类型的UI
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static bool isContian<T>()
    {
        if (ui_Dic.ContainsKey(typeof(T)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 获取UI对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T GetUI<T>()
    {
        if (ui_Dic.ContainsKey(typeof(T)))
        {
            lastViewUI = (T)ui_Dic[typeof(T)];

            return (T)ui_Dic[typeof(T)];
        }
        // T needs a public parameterless constructor; otherwise Activator.CreateInstance throws
        // and nothing is added.
        ui_Dic.Add(typeof(T), System.Activator.CreateInstance(typeof(T)));

        lastViewUI = (T)ui_Dic[typeof(T)];
        return (T)ui_Dic[typeof(T)];
    }

    /// <summary>
    /// 清空所有UI
    /// </summary>
    public static void HideAllUI()
    {
    
        // Each cached object needs one public method named Hide that takes no arguments. Otherwise
        // GetMethod returns null or throws, and the loop stops partway.
        foreach (var item in ui_Dic)
        {

            //Dictionary键值对类型匹配
            MethodInfo mi = item.Value.GetType().GetMethod("Hide");
            //执行方法
            mi.Invoke(item.Value, null);
        }
    }

    /// <summary>
    /// 清空Dictionary中部分类型的UI
    /// </summary>
    /// <param name="_persistTypes">不清楚的类型集合</param>
    public static void HideSomeUI(Type[] _persistTypes)
    {
        bool Ishide = false;
        //遍历Dictionary键值对
        foreach (var item in ui_Dic)
        {
            //不需要清除的类型  
            Ishide = Array.IndexOf(_persistTypes, item.Key) < 0;
            if (Ishide)
            {
                MethodInfo mi = item.Value.GetType().GetMethod("Hide");
                mi.Invoke(item.Value, null);
            }
        }
    }

    public static bool RemoveOneUI<T>()
    {
        if (ui_Dic.ContainsKey(typeof(T)))
        {
            // This only forgets the cached object without hiding it, and the next GetUI<T> builds
            // a new one.
            ui_Dic.Remove(typeof(T));
            return true;
        }
        else
        {
            return false;
        }
    }

    //登陆中直接进入主城
    public void LoginShowBattleMap()
    {
        CoreDataManager.Instance.cameraFlag=1;
        //打开主场景-View出发
        GetUI<BattleMapUI>().ShowUp();
    }

    //登陆中直接进入战斗继续
    public void LoginRePlayBattle()
    {
        CoreDataManager.Instance.cameraFlag = 1;
        //打开主场景-View出发
        GetUI<BattleMapUI>().ShowUp();
        //重打
        GetUI<BattleDetailInfoUI>().ShowUp(CoreDataManager.Instance.BattleData);

        GameMessageHandler.SendGameStart(CoreDataManager.Instance.BattleData.id);

    }

    //登陆中新手礼包
    public void LoginShowNovicePack()
    {
        GetUI<MainSceneBottomUI>().ShowUp();
        GetUI<MainSceneTopUI>().ShowUp();
        Guidance.instance.ShowNoviceReward();
    }

    public void EnergyTimeDown()
    {
        CurrTime = CoreDataManager.PlayerInfoData.countDown;
        // Stops any countdown already running, along with every other coroutine on this component,
        // so only one loop decrements CurrTime.
        StopAllCoroutines();
        StartCoroutine(EnergyRecoveryCountDown());
    }

    IEnumerator EnergyRecoveryCountDown()
    {
        lastTime = (int)CurrTime;
        while (CurrTime > 0)
        {
            // Unscaled time keeps the countdown moving even when Time.timeScale is changed.
            CurrTime -= Time.unscaledDeltaTime;

            if (CurrTime <= 0)
            {
                break;
            }
            // isContian is checked first, so the countdown never creates the top bar just to
            // update it. While the bar is out of view, lastTime does not advance, and the first
            // visible frame afterwards rewrites the label.
            if (isContian<MainSceneTopUI>() && GetUI<MainSceneTopUI>().ItemManager != null && GetUI<MainSceneTopUI>().IsInThisView)
            {
                if ((int)CurrTime < lastTime)
                {
                    // Minutes and seconds are shown without padding, so 125 seconds left becomes
                    // 2:5.
                    GetUI<MainSceneTopUI>().ItemManager["Label_EnergyTimeDown"] = ((int)CurrTime / 60) + ":" + ((int)CurrTime % 60);
                    lastTime = (int)CurrTime;

                    // On each interval boundary, the value passed to RecoveryEnergy is maxPower
                    // minus the intervals still left. For example, with maxPower 50 and three
                    // intervals left, it passes 47.
                    if (lastTime % CONST_DATA.TIME_ENARGY_INTERVAL == 0)
                    {
                        GetUI<MainSceneTopUI>().RecoveryEnergy(CoreDataManager.PlayerInfoData.maxPower - (lastTime / CONST_DATA.TIME_ENARGY_INTERVAL));
                    }
                }
            }

            yield return null;
        }

        //回复体力
        if (isContian<MainSceneTopUI>() && GetUI<MainSceneTopUI>().ItemManager != null && GetUI<MainSceneTopUI>().IsInThisView)
        {
            GetUI<MainSceneTopUI>().ItemManager["Label_EnergyTimeDown"] = string.Empty;
            //请求数据刷新UI等
            if (CoreDataManager.PlayerInfoData.power < CoreDataManager.PlayerInfoData.maxPower)
            {
                GetUI<MainSceneTopUI>().RecoveryEnergy(CoreDataManager.PlayerInfoData.maxPower);
                
            }
            (GetUI<MainSceneTopUI>().ItemManager["Obj_TimeDown"] as GameObject).SetActive(false);
        }

    }

    public void OnDestroy()
    {
        ui_Dic.Clear();
    }
}
