using UnityEngine;

/// <summary>
/// Base of the managers that live once per game. Instance finds the one component, or makes a
/// GameObject named after T to carry it. With LiveForever (the default) it survives scene loads;
/// a second copy destroys itself in Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	private static T _inst;

	[SerializeField]
	private SingletonLifeCycleType lifeCycleType = SingletonLifeCycleType.LiveForever;

	public static T Instance
	{
		get
		{
			if (_inst == null)
			{
				_inst = FindObjectOfType<T>();
				if (_inst == null)
				{
					// AddComponent runs Awake, which keeps the object across scenes.
					_inst = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _inst;
		}
	}

	protected void Awake()
	{
		if (_inst == null)
		{
			_inst = (T)this;
		}
		else if (_inst != this)
		{
			Destroy(gameObject);
			return;
		}
		if (lifeCycleType == SingletonLifeCycleType.LiveForever)
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
