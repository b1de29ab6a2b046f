// Stand-in for the Messenger event-table plugin: listeners are kept per event name and argument types, and a broadcast with no listener does nothing.
using System;
using System.Collections.Generic;

internal static class MessengerTable
{
    private static readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

    public static void Add(string eventType, Delegate handler)
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(eventType, out list))
        {
            list = new List<Delegate>();
            listeners[eventType] = list;
        }
        list.Add(handler);
    }

    public static void Remove(string eventType, Delegate handler)
    {
        // A method group given again is equal to the one added: same method, same target.
        List<Delegate> list;
        if (listeners.TryGetValue(eventType, out list))
        {
            list.Remove(handler);
        }
    }

    /// <summary>
    /// A copy in the order of adding, so a listener may add or remove listeners while it is called.
    /// </summary>
    public static List<T> Get<T>(string eventType) where T : class
    {
        var result = new List<T>();
        List<Delegate> list;
        if (listeners.TryGetValue(eventType, out list))
        {
            foreach (var handler in list)
            {
                var typed = handler as T;
                if (typed != null)
                {
                    result.Add(typed);
                }
            }
        }
        return result;
    }
}

public static class Messenger
{
    public static void AddListener(string eventType, Action handler)
    {
        MessengerTable.Add(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        MessengerTable.Remove(eventType, handler);
    }

    public static void Broadcast(string eventType)
    {
        foreach (var handler in MessengerTable.Get<Action>(eventType))
        {
            handler();
        }
    }
}

public static class Messenger<T>
{
    public static void AddListener(string eventType, Action<T> handler)
    {
        MessengerTable.Add(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T> handler)
    {
        MessengerTable.Remove(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1)
    {
        foreach (var handler in MessengerTable.Get<Action<T>>(eventType))
        {
            handler(arg1);
        }
    }
}

public static class Messenger<T, U>
{
    public static void AddListener(string eventType, Action<T, U> handler)
    {
        MessengerTable.Add(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T, U> handler)
    {
        MessengerTable.Remove(eventType, handler);
    }

    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        foreach (var handler in MessengerTable.Get<Action<T, U>>(eventType))
        {
            handler(arg1, arg2);
        }
    }
}
