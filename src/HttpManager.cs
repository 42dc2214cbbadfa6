/*
 * Sends one client message and dispatches the JSON reply through MessageHandlerManager. If a
 * ServerHandlerManager instance exists, the request is answered in-process and the network is
 * never touched. Otherwise the JSON body is posted as UTF-8 to URL plus the message's path, with
 * its headers, while a connecting notice and a timeout timer run. A reply with a "messages" key is
 * a batch, and each entry is dispatched in list order; any other reply is dispatched as one
 * message.
 */
using ServerSimulation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;

public class HttpManager
{
    public const string URL = "http://10.0.0.90:8080/GameBack/";

    static C2SMessageBase m_lastMessageBase;
    public static C2SMessageBase lastMessageBase
    {
        get { return m_lastMessageBase; }
        set { m_lastMessageBase = value; }
    }

    static HttpManager m_instance;
    public static HttpManager instance
    {
        get
        {
            // Created on first read and reused afterwards.
            if (m_instance == null)
            {
                m_instance = new HttpManager();
                return m_instance;
            }

            return m_instance;
        }
    }
    
    public IEnumerator ConnectUrl(C2SMessageBase messageBase)
    {
        if (ServerHandlerManager.Instance != null) {
            // Local path: the handler returns the reply JSON directly, and a null or empty reply
            // ends the coroutine with nothing dispatched.
            string jsonResult = ServerHandlerManager.Instance.Invoke(messageBase.GetUrl(),messageBase.GetJsonData());
            if(string.IsNullOrEmpty(jsonResult))
                yield break;

            // Parse and handler exceptions are logged rather than rethrown, so a throw partway
            // through a batch skips that batch's remaining messages.
            try
            {
                JsonData jo = JsonMapper.ToObject(jsonResult);
                if (jo.Keys.Contains("messages"))
                {
                    //是否为批量处理消息
                    PackageMessage pmb = new PackageMessage(jo);
                    pmb.messages.ForEach(m =>
                    {
                        MessageHandlerManager.Instance.InvokeMethod(m);
                    });
                }
                else
                {
                    CustomMessageBase mb = new CustomMessageBase(jo);
                    MessageHandlerManager.Instance.InvokeMethod(mb);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }

            // Stops here so the network request below never runs when a local handler exists.
            yield break;
        }

        
        byte[] postData = Encoding.UTF8.GetBytes(messageBase.GetJsonData());
        WWW www_instance = new WWW(URL + messageBase.GetUrl(), postData, messageBase.GetHeaders());

        UIManager.GetUI<WarnManager>().ShowUp("正在连接", null);

        TimerControl tCtrl = new TimerControl(10f, 0);
        // The timer runs on MessageHandlerManager's coroutines, and its last callback shows a
        // network error prompt whose confirm reloads scene 0.
        MessageHandlerManager.Instance.StartCoroutine(TimerControl.Timer(
            tCtrl, null, null, () =>
            {
                UIManager.GetUI<WarnManager>().ShowUp("网络异常，请重试", new EventDelegate(() => { Application.LoadLevel(0); }));
            }
        ));


        yield return www_instance;

        // On a transport error nothing is dispatched and tCtrl.stop is left unset.
        if (www_instance.error != null)
        {
            yield break;

        }
        else
        {
            try
            {
                // Set before parsing, so a malformed body still stops the timer.
                tCtrl.stop = true;

                JsonData jo = JsonMapper.ToObject(www_instance.text);
                if (jo.Keys.Contains("messages"))
                {
                    //是否为批量处理消息
                    PackageMessage pmb = new PackageMessage(jo);
                    pmb.messages.ForEach(m =>
                    {
                        MessageHandlerManager.Instance.InvokeMethod(m);
                    });
                }
                else
                {
                    CustomMessageBase mb = new CustomMessageBase(jo);
                    MessageHandlerManager.Instance.InvokeMethod(mb);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }
}
