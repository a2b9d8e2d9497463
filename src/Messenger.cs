/*
 * Keeps one multicast delegate per event name. AddListener combines handlers into it, and
 * RemoveListener takes them out, dropping the key when none remain. Broadcast casts the stored
 * delegate to Action or Action<T> to match the call and runs the handlers in the order they were
 * added.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Global messages: listeners are kept by event name in eventTable and called by Broadcast.
/// </summary>
public static class Messenger
{
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddListener(string eventType, Action handler)
    {
        OnListenerAdding(eventType, handler);
    }

    public static void AddListener<T>(string eventType, Action<T> handler)
    {
        OnListenerAdding(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        OnListenerRemoving(eventType, handler);
    }

    public static void RemoveListener<T>(string eventType, Action<T> handler)
    {
        OnListenerRemoving(eventType, handler);
    }

    /// <summary>
    /// An event nobody listens to is dropped.
    /// </summary>
    public static void Broadcast(string eventType)
    {
        Delegate d;
        // Broadcast must use the same signature the listeners were added with; otherwise the cast
        // throws.
        if (eventTable.TryGetValue(eventType, out d))
        {
            ((Action)d)();
        }
    }

    public static void Broadcast<T>(string eventType, T arg)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            ((Action<T>)d)(arg);
        }
    }

    public static void Cleanup()
    {
        eventTable.Clear();
    }

    private static void OnListenerAdding(string eventType, Delegate handler)
    {
        Delegate d;
        eventTable.TryGetValue(eventType, out d);
        // Combining with a missing entry gives the handler alone; adding the same handler twice
        // makes it run twice.
        eventTable[eventType] = Delegate.Combine(d, handler);
    }

    /// <summary>
    /// The key goes once its last listener is removed.
    /// </summary>
    private static void OnListenerRemoving(string eventType, Delegate handler)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // Remove takes out the last matching occurrence and gives null once the list is empty.
            d = Delegate.Remove(d, handler);
            if (d == null)
            {
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = d;
            }
        }
    }
}
