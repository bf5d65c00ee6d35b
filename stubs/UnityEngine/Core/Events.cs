// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction) (engine not available here)
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		internal List<Delegate> m_Calls = new List<Delegate>();

		// A listener that throws is logged, and the rest still run.
		protected void InvokeCalls(object[] args)
		{
			foreach (Delegate d in m_Calls.ToArray()) {
				try { d.DynamicInvoke(args); }
				catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		// A copy of this event (same type) whose listeners went through remap; used by Instantiate.
		internal UnityEventBase CloneWith(Func<Delegate, Delegate> remap)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			copy.m_Calls = m_Calls.ConvertAll(d => remap(d));
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void Invoke() { InvokeCalls(null); }
	}
}
