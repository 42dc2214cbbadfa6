/*
 * Routes incoming CustomMessageBase messages to handler methods by msgType. On Awake the manager
 * publishes itself in Instance, finds each MessageHandlerController in the scene, scans its public
 * methods for MessageHandlerAttribute, and binds them as CustomNetworkMessageDelegate entries in
 * messageHandlers before calling the controller's Initialize. InvokeMethod later looks up the
 * delegate for a message's type, and OnDestroy clears the table and calls DeInitialize on each
 * registered controller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class MessageHandlerAttribute : Attribute
{
    public ushort msgType;

    public MessageHandlerAttribute(ushort messageType)
    {
        msgType = messageType;
    }
}

public abstract class MessageHandlerController : MonoBehaviour
{
    public abstract void Initialize();
    public abstract void DeInitialize();
}

public class MessageHandlerManager : MonoBehaviour
{
    /// <summary>
    /// Holds one handler per message type; RegisterHandler rejects a second registration for the
    /// same type.
    /// </summary>
    public Dictionary<ushort, CustomNetworkMessageDelegate> messageHandlers = new Dictionary<ushort, CustomNetworkMessageDelegate>();
    private static MessageHandlerManager _instance;
    public static MessageHandlerManager Instance;
    public List<MessageHandlerController> allControllers = new List<MessageHandlerController>();
    public static GameObject MessageObject;
    public static bool LogFilter = false;

    private void Awake()
    {
        // Instance is assigned before controllers are initialized, so their Initialize methods can
        // already reach the manager.
        Instance = this;
        MessageObject = this.gameObject;
        InitializeManager();
    }

    private void OnDestroy()
    {
        DeInitializeManager();
    }

    public void DeInitializeManager()
    {
        messageHandlers.Clear();
        foreach (MessageHandlerController controller in allControllers)
        {
            controller.DeInitialize();
        }
        allControllers.Clear();
    }

    public void InitializeManager()
    {
        // Only active controllers present when Awake runs are found; any added later have to go
        // through RegisterController.
        MessageHandlerController[] controllers = FindObjectsOfType<MessageHandlerController>();
        foreach (MessageHandlerController controller in controllers)
        {
            RegisterController(controller);
            controller.Initialize();
        }
    }

    public void UnregisterController(MessageHandlerController controller)
    {
        MethodInfo[] methods = controller.GetType().GetMethods();
        foreach (MethodInfo method in methods)
        {
            object[] customAttributes = method.GetCustomAttributes(typeof(MessageHandlerAttribute), false);
            if (customAttributes != null && customAttributes.Length > 0)
            {
                MessageHandlerAttribute messageHandlerAttribute = customAttributes[0] as MessageHandlerAttribute;
                if (messageHandlerAttribute != null)
                {
                    // This removes whichever handler holds the type, even one bound from another
                    // controller.
                    UnregisterHandler(messageHandlerAttribute.msgType);
                }
            }
        }
        allControllers.Remove(controller);
    }

    public void RegisterController(MessageHandlerController controller)
    {
        // GetMethods returns only public methods, so a private method with the attribute is never
        // bound.
        MethodInfo[] methods = controller.GetType().GetMethods();
        foreach (MethodInfo method in methods)
        {
            object[] customAttributes = method.GetCustomAttributes(typeof(MessageHandlerAttribute), false);
            if (customAttributes != null && customAttributes.Length > 0)
            {
                MessageHandlerAttribute messageHandlerAttribute = customAttributes[0] as MessageHandlerAttribute;
                if (messageHandlerAttribute != null)
                {
                    // The method must match the delegate's signature; otherwise CreateDelegate
                    // throws and Awake stops before the remaining controllers.
                    CustomNetworkMessageDelegate customNetworkMessageDelegate =Delegate.CreateDelegate(typeof(CustomNetworkMessageDelegate), controller, method.Name) as CustomNetworkMessageDelegate;
                    RegisterHandler(messageHandlerAttribute.msgType, customNetworkMessageDelegate);
                  
                }
            }
        }
        allControllers.Add(controller);
    }

    public void RegisterHandler(ushort messageType, CustomNetworkMessageDelegate customNetworkMessageDelegate)
    {
        try
        {
            // Dictionary.Add throws on a duplicate key; the catch logs it and keeps the first
            // handler.
            messageHandlers.Add(messageType, customNetworkMessageDelegate);
        }
        catch
        {
            Debug.LogError("Message Type Exsit : " + messageType + " , Method : " + customNetworkMessageDelegate.Method);
        }
    }
    public void UnregisterHandler(ushort messageType)
    {
        messageHandlers.Remove(messageType);
    }

    public void InvokeMethod(CustomMessageBase customMsg)
    {
        CustomNetworkMessageDelegate customNetworkMessage;
        // Messages with no registered type are logged as errors and dropped.
        if (messageHandlers.TryGetValue(customMsg.msgType, out customNetworkMessage))
        {
            customNetworkMessage(customMsg);
        }
        else
        {
            Debug.LogError("Message id do not exsit : " + customMsg.msgType);
        }
    }
}
