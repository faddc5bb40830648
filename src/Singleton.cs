/*
 * Gives a MonoBehaviour type a single shared instance: Instance returns the registered one, else
 * finds one in the scene, else creates a GameObject named after T and adds T to it.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T: MonoBehaviour
{
	private static T _instance;
	[SerializeField] private bool dontDestroyOnLoad;
	
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					var tmp = new GameObject();
					tmp.name = typeof(T).Name;
					_instance = tmp.AddComponent<T>();
				}
			}
			return _instance;
		}
	}
	
	protected virtual void Awake()
	{
		// Awake registers or destroys only when dontDestroyOnLoad is set: the first instance
		// survives scene loads and any later duplicate's GameObject is destroyed. A subclass that
		// overrides Awake must call base.Awake to keep this behaviour.
		if(dontDestroyOnLoad)
		{
			if(_instance == null)
			{
				_instance = this as T;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
