// Stands in for UnityEngine.Events: UnityAction and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (var a in calls.ToArray()) a(); }
		// Instantiate: listeners on objects of the copied tree follow to the copies.
		internal UnityEvent Copy(Dictionary<object, object> map)
		{
			var e = (UnityEvent)MemberwiseClone();
			e.calls = new List<UnityAction>();
			foreach (var d in calls)
				e.calls.Add(d.Target != null && map.TryGetValue(d.Target, out var t) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), t, d.Method) : d);
			return e;
		}
	}
}
