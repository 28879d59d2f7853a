/*
 * Routes named events to callbacks through one static dictionary that every EventHub instance
 * shares, so a Publish on one instance reaches subscriptions made on another. Names are
 * lower-cased, which makes them case-insensitive. Callbacks run synchronously in the order they
 * subscribed, and Unsubscribe drops every callback for a name at once.
 */
using Groundwork.Core;
using System;
using System.Collections.Generic;

namespace Groundwork.MVVM
{
    public class EventHub
    {
        private static ObservableDictionary<string, List<Action<object>>> eventDictionary = new ObservableDictionary<string, List<Action<object>>>();

        public void Subscribe(string eventName, Action<object> eventCallback)
        {
            // A null eventName throws here because ToLower is called on it.
            string key = eventName.ToLower();
            if (!eventDictionary.ContainsKey(key))
            {
                eventDictionary.Add(key, new List<Action<object>>
                {
                  eventCallback
                });
                return;
            }
            List<Action<object>> eventList = eventDictionary[key];
            eventList.Add(eventCallback);
        }

        public void Publish(string eventName, object data)
        {
            string key = eventName.ToLower();
            if (eventDictionary.ContainsKey(key))
            {
                List<Action<object>> eventList = eventDictionary[key];
                // If one callback throws, the callbacks after it in the list do not run.
                foreach (Action<object> activation in eventList)
                    activation(data);
            }
        }

        public static void Unsubscribe(string eventName)
        {
            var key = eventName.ToLower();
            if (eventDictionary.ContainsKey(key))
            {
                eventDictionary.Remove(key);
            }
        }

        public static void UnsubscribeAll()
        {
            eventDictionary.Clear();
        }
    }
}
