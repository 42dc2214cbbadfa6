/*
 * Builds the login screen from a prefab placed under the "UI Root" object, wires its login,
 * create-character and about buttons, and swaps between a login panel and a nickname panel. It
 * also provides coroutines that count a displayed number up to a target over about 0.3 seconds.
 * Each coroutine writes its values into a UIItemManager slot named by a key. Call ShowUp after
 * construction so the login panel is the visible one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NumberChangeEff
{
    public UIItemManager manager;
    public string key;
    public int orginNum;
    public int tarNum;

    /// <summary>
    /// A target at or below the origin is written at once, with no animation. Otherwise, e.g. 10 to
    /// 40, after 0.15 s the step is (int)(0.5*30)=15, so 25 is shown. Once time reaches 0.3 s the
    /// step is at least the full difference, so the exact target is always written before the loop
    /// can exit.
    /// </summary>
    public static IEnumerator UIEffect_NumChange(NumberChangeEff _eff)
    {
        if (_eff.orginNum == _eff.tarNum)
        {
            _eff.manager[_eff.key] = _eff.tarNum;
            yield break;
        }


        if (_eff.orginNum > _eff.tarNum)
        {
            _eff.manager[_eff.key] = _eff.tarNum;
            yield break;
        }

        float time = 0;
        float maxTime = 0.3f;

        while (time < maxTime)
        {
            time += Time.deltaTime;
            if ((int)(time / maxTime * (_eff.tarNum - _eff.orginNum)) >= (_eff.tarNum - _eff.orginNum))
            {
                _eff.manager[_eff.key] = _eff.tarNum;
                yield break;
            }
            else
            {
                _eff.manager[_eff.key] = _eff.orginNum + (int)(time / maxTime * (_eff.tarNum - _eff.orginNum));
                yield return new WaitForFixedUpdate();
            }
         }

    }

    /// <summary>
    /// Same count-up, but each animated value is prefixed with concatStr.
    /// </summary>
    public static IEnumerator UIEffect_GameRewardCoinNumChange(NumberChangeEff _eff, string concatStr)
    {
        if (_eff.orginNum >= _eff.tarNum)
        {
            _eff.manager[_eff.key] = _eff.tarNum;
            yield break;
        }

        float time = 0;
        float maxTime = 0.3f;

        while (time < maxTime)
        {
            time += Time.deltaTime;
            if ((int)((time / maxTime) * (_eff.tarNum - _eff.orginNum)) >= (_eff.tarNum - _eff.orginNum))
            {
                _eff.manager[_eff.key] = concatStr + _eff.tarNum;
                yield break;
            }
            else
            {
                _eff.manager[_eff.key] = concatStr + (_eff.orginNum + (int)(time / maxTime * (_eff.tarNum - _eff.orginNum))).ToString();
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// orginNum and tarNum start at 0, so set both before starting a coroutine.
    /// </summary>
    public NumberChangeEff(UIItemManager _manager, string _key)
    {
        manager = _manager;
        key = _key;
    }

}

public class LoginViewUI
{
    private GameObject m_ThisObj;
    private UIItemManager m_uiItemManager;

    private GameObject NickNameViewObj;
    private GameObject LoginViewObj;

    public LoginViewUI()
    {
        GameObject TmpPrefab = Resources.Load<GameObject>("UI/Login/LoginViewUI");
        m_ThisObj = NGUITools.AddChild(GameObject.Find("UI Root"), TmpPrefab);

        m_uiItemManager = m_ThisObj.GetComponent<UIItemManager>();
        NickNameViewObj = m_uiItemManager["Obj_NickNameView"] as GameObject;
        LoginViewObj = m_uiItemManager["Obj_LoginView"] as GameObject;

        // The lambdas capture this, so each button calls back into this instance.
        m_uiItemManager["Btn_Login"] = new EventDelegate(() => this.Login());
        m_uiItemManager["Btn_Creat"] = new EventDelegate(() => this.CreatCharacter());
        m_uiItemManager["Btn_About"] = new EventDelegate(() => this.BtnAbout());
    }

    public void ShowUp()
    {
        m_ThisObj.SetActive(true);
        Init();
    }

    public void Hide()
    {
        m_ThisObj.SetActive(false);
    }

    private void Init()
    {
        NickNameViewObj.SetActive(false);
        LoginViewObj.SetActive(true);
    }

    private void Login()
    {
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        // An empty device identifier shows a warning and sends nothing.
        if (deviceId == string.Empty)
        {
            UIManager.GetUI<WarnManager>().ShowUp("请输入账号", null);
            return;
        }
        // The device identifier is passed as both arguments.
        PlayerMessageHandler.SendLogin(deviceId, deviceId);
    }

    /// <summary>
    /// Shows the nickname panel and hides the login panel. Init reverses this.
    /// </summary>
    public void NickNameView()
    {
        NickNameViewObj.SetActive(true);
        LoginViewObj.SetActive(false);
    }

    private void BtnAbout()
    {
        UIManager.GetUI<AboutUI>().ShowUp();
    }

    private void CreatCharacter()
    {
        // The cast throws if the item is not a UILabel. The label text is sent unchecked, even
        // when empty.
        UILabel nickName = (UILabel)m_uiItemManager["Label_NickName"];
        string roleName = nickName.text;
        PlayerMessageHandler.SendNickName(roleName);
    }

}
