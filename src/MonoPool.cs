/*
 * Builds a pool of Prototype clones in Awake, choosing the queue or list implementation from
 * Pooltype; Pool stays null until Awake has run.
 */
using UnityEngine;
using My.Pooling;

public class MonoPool : MonoBehaviour
{
	public enum PoolType { Queue, List }

	public int Capacity;
	public GameObject Prototype;
	public MonoPool.PoolType Pooltype;
	public bool Expandable = true;

	public IPool<GameObject> Pool { get; private set; }

	private void Awake()
	{
		switch (Pooltype) 
		{
		case MonoPool.PoolType.Queue:
			Pool = new QueuePool<GameObject> (() => Instantiate (Prototype), Capacity);
			break;
		case MonoPool.PoolType.List:
			// Only the list pool receives the activeInHierarchy predicate and the Expandable flag,
			// so with the Queue type Expandable has no effect.
			Pool = new ListPool<GameObject> (() => Instantiate (Prototype), Capacity, g => g.activeInHierarchy, Expandable);
			break;
		}
	}
}
