using System.Collections.Generic;
using UnityEngine;
using System;

namespace My.Pooling {
	/// <summary>
	/// A List-based pooling system.
	/// </summary>
	public class ListPool<T> : IPool<T> where T : class {

		Func<T> produce;
		int capacity;
		List<T> objects;
		Func<T, bool> useTest;
		bool expandable;

		public ListPool (Func<T> factoryMethod, int maxSize, Func<T, bool> inUse, bool expandable = true) {
			produce = factoryMethod;
			capacity = maxSize;
			objects = new List<T> (maxSize);
			useTest = inUse;
			this.expandable = expandable;
		}

		/// <summary>
		/// Returns the first object the inUse test reports free, otherwise makes a new one.
		/// capacity only limits growth when expandable is false, and that case returns null. Pooled
		/// objects are never removed.
		/// </summary>
		public T GetInstance () {
			int i = objects.Count;
			foreach (T o in objects) {
				if (!useTest(o)) {
					return o;
				}
			}

			// All objects are in use and the pool is full and may not grow.
			if (i >= capacity && !expandable) {
				return null;
			}

			var obj = produce ();
			objects.Add (obj);

			return obj;
		}

	}
}
