// Stand-in for UnityEngine.Events (UnityEvent, UnityAction): listeners added in code run in order; one that throws is logged and the rest still run.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		readonly List<Delegate> listeners = new List<Delegate>();

		protected void Add(Delegate call)
		{
			if (call != null)
				listeners.Add(call);
		}

		protected void Remove(Delegate call)
		{
			// Only the first matching listener is removed, so one added twice still runs once,
			// unlike Unity, which removes every match.
			listeners.Remove(call);
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		protected void Call<T>(Action<T> run) where T : Delegate
		{
			foreach (Delegate d in listeners.ToArray())
			{
				try { run((T)d); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => Add(call);
		public void RemoveListener(UnityAction call) => Remove(call);
		public void Invoke() => Call<UnityAction>(a => a());
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => Add(call);
		public void RemoveListener(UnityAction<T0> call) => Remove(call);
		public void Invoke(T0 arg0) => Call<UnityAction<T0>>(a => a(arg0));
	}
}
