// Replacement of the Messenger event hub: listeners by event name.
using System;
using System.Collections.Generic;

public static class Messenger
{
	internal static Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public static void AddListener<T>(string eventType, Action<T> handler)
	{
		listeners[eventType] = Delegate.Combine(listeners.GetValueOrDefault(eventType), handler);
	}

	public static void Broadcast<T>(string eventType, T arg)
	{
		(listeners.GetValueOrDefault(eventType) as Action<T>)?.Invoke(arg);
	}
}
