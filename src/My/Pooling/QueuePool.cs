/*
 * Hands out objects round-robin from a fixed array of maxSize slots, filling each slot with the
 * factory on its first visit and returning the same objects on later laps.
 */
using UnityEngine;
using System;

namespace My.Pooling {
	public class QueuePool<T> : IPool<T> {

		Func<T> produce;
		int capacity;
		T[] objects;
		int idx;

		public QueuePool(Func<T> factoryMethod, int maxSize) {
			produce = factoryMethod;
			capacity = maxSize;
			idx = -1;
			objects = new T[maxSize];
		}

		public T GetInstance() {
			idx = (idx + 1) % capacity;
			if (objects[idx] == null) {
				objects [idx] = produce ();
			}
			return objects [idx];
		}
	}
}
