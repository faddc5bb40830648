// Stand-in for UnityEngine.MonoBehaviour and the coroutine yield types: coroutines and Invoke timers run by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? Engine.FindMethod(GetType(), methodName, value != null ? 0 : 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Engine.StartRoutine(this, routine, methodName);
		}
		public void StopCoroutine(IEnumerator routine) => Engine.StopRoutines(c => c.owner == this && c.root == routine);
		public void StopCoroutine(Coroutine routine) => Engine.StopRoutines(c => c == routine);
		public void StopCoroutine(string methodName) => Engine.StopRoutines(c => c.owner == this && c.method == methodName);
		public void StopAllCoroutines() => Engine.StopRoutines(c => c.owner == this);

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.time + time, rate = -1f }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.time + time, rate = repeatRate }); }
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking() => Engine.invokes.Any(i => i.owner == this);
		public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double resumeAt;
		internal int frame, tick;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Both isDone and progress have public setters here, while Unity exposes them read-only.
		/// Complete is what sets them to true and 1.
		/// </summary>
		public virtual bool isDone { get; set; }
		public virtual float progress { get; set; }
		/// <summary>
		/// A handler added after Complete has run is never called here. Unity calls a handler added
		/// to an already finished operation right away.
		/// </summary>
		public event Action<AsyncOperation> completed;

		protected internal void Complete()
		{
			isDone = true;
			progress = 1f;
			completed?.Invoke(this);
		}
	}
}
