/*
 * Holds two static registries keyed by event name, one for parameterless handlers and one for
 * handlers that take an int. Register adds a handler once per event, SendEvent calls the handlers
 * in the order they were added, and Clear empties both registries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 修改为类似Javascript事件注册方式
/// </summary>
public class EventManager
{
    // 新增类似C#中部分代码，进行事件的注册、删除，和发送
    static Dictionary<string, List<UnityAction>> lists = new Dictionary<string, List<UnityAction>>();
    static Dictionary<string, List<UnityAction<int>>> listsWithInt = new Dictionary<string, List<UnityAction<int>>>();

    /// <summary>
    /// 注册静态事件
    /// </summary>
    /// <param name="eventName">要注册的事件</param>
    /// <param name="method">相应的方法</param>
    public static void RegisterEvent(string eventName, UnityAction method)
    {
        // The list for an event name is created on its first registration.
        if (!lists.ContainsKey(eventName))
        {
            lists[eventName] = new List<UnityAction>();
        }

        // Delegate equality compares the target and the method, so registering the same instance
        // method twice leaves a single entry.
        if (!lists[eventName].Contains(method))
        {
            lists[eventName].Add(method);
        }
    }

    public static void UnRegisterEvent(string eventName, UnityAction method)
    {
        // Removing an unknown handler does nothing. An emptied list stays in the dictionary.
        if (lists.ContainsKey(eventName) && lists[eventName].Contains(method))
        {
            lists[eventName].Remove(method);
        }
    }

    public static void RegisterEventWithInt(string eventName, UnityAction<int> method)
    {
        if (!listsWithInt.ContainsKey(eventName))
        {
            listsWithInt[eventName] = new List<UnityAction<int>>();
        }

        if (!listsWithInt[eventName].Contains(method))
        {
            listsWithInt[eventName].Add(method);
        }
    }

    public static void UnRegisterEventWithInt(string eventName, UnityAction<int> method)
    {
        if (listsWithInt.ContainsKey(eventName) && listsWithInt[eventName].Contains(method))
        {
            listsWithInt[eventName].Remove(method);
        }
    }

    public static void SendEvent(string eventName, bool removeIfNeed = false)
    {
        if (lists.ContainsKey(eventName))
        {
            List<UnityAction> actions = lists[eventName];
            // Handlers must not register or unregister this event while it is being sent, because
            // changing a List during foreach throws.
            foreach (UnityAction action in actions)
            {
                action.Invoke();
            }
            // Drops every handler for the event, so later sends do nothing until handlers register
            // again.
            if (removeIfNeed)
            {
                lists.Remove(eventName);
            }
        }
    }
    public static void SendEvent(string eventName, int param)
    {
        if (listsWithInt.ContainsKey(eventName))
        {
            var actions = listsWithInt[eventName];
            foreach (var action in actions)
            {
                action.Invoke(param);
            }
        }
    }
    public static void Clear()
    {
        lists.Clear();
        listsWithInt.Clear();
    }
    /// <summary>
    /// Checks only the parameterless registry. It returns true even when all handlers have been
    /// unregistered.
    /// </summary>
    public static bool Contains(string eventName)
    {
        return lists.ContainsKey(eventName);
    }
}
