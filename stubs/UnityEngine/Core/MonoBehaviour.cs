// Stand-in for Unity's MonoBehaviour, coroutines, Invoke and yield instructions (engine not available here)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, where WaitForSeconds derives from YieldInstruction, this class has no base
	/// type and only carries the wait in seconds.
	/// </summary>
	public sealed class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal double m_ResumeAt;
		internal int m_LastFrame = -1;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_EnabledState;

		public static void print(object message) { Debug.Log(message); }

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!m_GameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			EngineHost.s_Coroutines.Add(c);
			EngineHost.StepCoroutine(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		// Only a method that returns IEnumerator can be started this way; Unity refuses anything else.
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)EngineHost.Call(m, this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			Coroutine c = routine == null ? null : StartCoroutine(routine);
			if (c != null) c.m_MethodName = methodName;
			return c;
		}

		public void StopCoroutine(string methodName) { StopWhere(c => c.m_MethodName == methodName); }
		public void StopAllCoroutines() { StopWhere(c => true); }

		internal void StopWhere(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in EngineHost.s_Coroutines) if (c.m_Owner == (object)this && match(c)) c.m_Done = true;
		}

		// ---- Invoke ----
		public void Invoke(string methodName, float time)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, false);
			if (m == null || m.GetParameters().Length != 0) {
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			EngineHost.s_Invokes.Add(new EngineHost.InvokeCall { owner = this, name = methodName, method = m, due = EngineHost.s_Time + time, frame = EngineHost.s_Frame });
		}

		public void CancelInvoke() { EngineHost.s_Invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { EngineHost.s_Invokes.RemoveAll(i => i.owner == (object)this && i.name == methodName); }
		public bool IsInvoking(string methodName) { return EngineHost.s_Invokes.Exists(i => i.owner == (object)this && i.name == methodName); }
	}
}
