/*
 * Name-keyed publish/subscribe in which each event's listeners are one multicast Action kept in a
 * static dictionary, and notify invokes them synchronously with an optional EventMessage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EasyMessageSystem{
	public sealed class EventMessage {
		public object param;

		public EventMessage () {
			
		}

		/// <summary>
		/// A null param gives default(T); otherwise a boxed value must be read as its exact stored
		/// type, or the cast throws InvalidCastException.
		/// </summary>
		public T getParam <T> () {
			if (param == null) {
				return default (T);
			}
			return (T)param;
		}
	}

	public class EventManager {
		public static EventManager instance = new EventManager ();

		static Dictionary<string, System.Action<EventMessage>> eventListeners = new Dictionary< string, System.Action<EventMessage>>();


		public EventManager () {
			
		}

		public void register (string eventName, System.Action<EventMessage> action) {
			if (!eventListeners.ContainsKey (eventName)) {
				eventListeners.Add (eventName, action);
			} else {
				// Removing before adding means a handler registered twice is still invoked only
				// once per notify.
				eventListeners [eventName] -= action;
				eventListeners [eventName] += action;
			}
		}

		public void unregister (string eventName, System.Action<EventMessage> action) {
			if ( eventListeners.ContainsKey (eventName) ) {
				eventListeners[eventName] -= action;
			}
		}

		public void notify (string eventName, EventMessage msg = null) {
			if ( eventListeners.ContainsKey (eventName) ) {
				System.Action<EventMessage> eventAction = eventListeners[eventName];
				// An entry becomes null once its last handler is unregistered; the key stays in
				// the dictionary.
				if ( eventAction != null ) {
					eventAction (msg);
				}
			}
		}
	}
}
