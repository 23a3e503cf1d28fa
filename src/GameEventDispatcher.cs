/*
 * Dispatches game events by name. A listener registers under a string, and dispatchEvent finds
 * listeners by the runtime class name of the event, so item count changes reach only handlers
 * registered as "ItemCountChangeEvent". Handlers run in the order they were added.
 */
using System.Collections.Generic;

public class GameEvent
{
}

public class ItemCountChangeEvent : GameEvent
{
    public ItemID itemId;

    public ItemCountChangeEvent(ItemID itemId)
    {
        this.itemId = itemId;
    }
}

public delegate void GameEventHandler(object sender, GameEvent evt);

/// <summary>
/// Listeners are kept by event name, which is the event's class name; a handler is added once.
/// </summary>
public static class GameEventDispatcher
{
    private static Dictionary<string, List<GameEventHandler>> listeners = new Dictionary<string, List<GameEventHandler>>();

    public static void addListener(string eventName, GameEventHandler handler)
    {
        if (!listeners.ContainsKey(eventName))
        {
            listeners[eventName] = new List<GameEventHandler>();
        }
        // Delegate equality makes the same method on the same target count as one handler.
        if (!listeners[eventName].Contains(handler))
        {
            listeners[eventName].Add(handler);
        }
    }

    public static void removeListener(string eventName, GameEventHandler handler)
    {
        if (listeners.ContainsKey(eventName))
        {
            listeners[eventName].Remove(handler);
        }
    }

    public static void dispatchEvent(object sender, GameEvent evt)
    {
        List<GameEventHandler> handlers;
        if (listeners.TryGetValue(evt.GetType().Name, out handlers))
        {
            // The handlers are copied first, so a handler may add or remove listeners
            // mid-dispatch. Such changes apply from the next dispatch.
            foreach (var handler in handlers.ToArray()) handler(sender, evt);
        }
    }
}
