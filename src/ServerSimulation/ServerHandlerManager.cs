/*
 * Routes offline-server requests by URL. The singleton, created on first use, scans the assembly
 * of ServerHandlerController for every concrete subclass, creates one instance of each and binds
 * each public method marked with ServerHandler to the attribute's name. Invoke refreshes persisted
 * data, runs the handler, and saves only if the handler returns without throwing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ServerSimulation
{
    /// <summary>
    /// 单机服务器：url → [ServerHandler] 方法
    /// </summary>
    public class ServerHandlerManager
    {
        private static ServerHandlerManager instance;
        private Dictionary<string, Func<string, string>> serverHandlers = new Dictionary<string, Func<string, string>>();

        public static ServerHandlerManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ServerHandlerManager();
                }
                return instance;
            }
        }

        private ServerHandlerManager()
        {
            foreach (Type type in typeof(ServerHandlerController).Assembly.GetTypes())
            {
                if (type.IsSubclassOf(typeof(ServerHandlerController)) && !type.IsAbstract)
                {
                    // Activator.CreateInstance needs a parameterless constructor; a subclass
                    // without one makes this throw.
                    RegisterController((ServerHandlerController)Activator.CreateInstance(type));
                }
            }
        }

        private void RegisterController(ServerHandlerController controller)
        {
            foreach (MethodInfo method in controller.GetType().GetMethods())
            {
                // A marked method must take one string and return a string, or CreateDelegate
                // throws.
                object[] customAttributes = method.GetCustomAttributes(typeof(ServerHandlerAttribute), false);
                if (customAttributes.Length > 0)
                {
                    ServerHandlerAttribute serverHandlerAttribute = (ServerHandlerAttribute)customAttributes[0];
                    // Dictionary.Add throws on a second handler for the same URL, which makes the
                    // constructor fail.
                    serverHandlers.Add(serverHandlerAttribute.name, (Func<string, string>)Delegate.CreateDelegate(typeof(Func<string, string>), controller, method));
                }
            }
        }

        //请求前载入玩家，请求后存档；未知 url 返回 null
        public string Invoke(string url, string json)
        {
            Func<string, string> handler;
            if (!serverHandlers.TryGetValue(url, out handler))
            {
                Debug.LogError("No server handler : " + url);
                return null;
            }
            try
            {
                PersistenceDataManager.Refresh();
                string result = handler(json);
                // Save runs only when the handler returns; on an exception the error is logged,
                // nothing is saved and the caller gets null, the same as for an unknown URL.
                PersistenceDataManager.Save();
                return result;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }
    }
}
