/*
 * Routes events to handlers by integer event code through one shared static instance. AddHandler
 * stores a target object and a MethodInfo for a code, and RemoveHandler drops that entry. Excute
 * looks up the code and calls the stored method on the target by reflection, passing the event's
 * parameter as the only argument. EventData carries a code and a typed parameter, and
 * EventController holds one target and method pair.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventHandlerManager
{
    /// <summary>
    /// One handler per code, because Dictionary.Add rejects a key that is already present.
    /// </summary>
    private Dictionary<int, EventController> events = new Dictionary<int, EventController>();

    private static EventHandlerManager eventHandlerManager = new EventHandlerManager();

    public void ExcuteMethod<T>(EventData<T> data)
    {
        // Codes with no registered handler are ignored silently.
        if (events.ContainsKey(data.getEventCode()))
        {
            EventController eventController = events[data.getEventCode()];
            try
            {
                // The stored method must take exactly one parameter that accepts T; an unsuitable
                // signature or an exception from the handler is caught below and logged, not
                // rethrown.
                eventController.method.Invoke(eventController.proxy, new object[] {data.getParam()});
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }

    public static void AddHandler(int eventCode, System.Object proxy, MethodInfo method)
    {
        // Throws ArgumentException if the code already has a handler, so remove the old one before
        // registering a replacement.
        eventHandlerManager.events.Add(eventCode, new EventController(proxy, method));
    }

    public static void RemoveHandler(int eventCode)
    {
        // Removing a code that is not registered does nothing.
        eventHandlerManager.events.Remove(eventCode);
    }

    public static void Excute<T>(EventData<T> data)
    {
        eventHandlerManager.ExcuteMethod(data);
    }
}

public class EventData<T>
{
    private int eventCode;
    private T param;

    public EventData()
    {
    }

    public int getEventCode()
    {
        return eventCode;
    }

    public void setEventCode(int eventCode)
    {
        this.eventCode = eventCode;
    }


    public T getParam()
    {
        return param;
    }

    public void setParam(T param)
    {
        this.param = param;
    }
}

public class EventController
{
    public System.Object proxy;

    public MethodInfo method;

    public EventController()
    {
    }

    public EventController(System.Object proxy, MethodInfo method)
    {
        this.proxy = proxy;
        this.method = method;
    }
}
