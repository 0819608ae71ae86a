using UnityEngine;
using PathologicalGames;

[AddComponentMenu("Pool Manager/Examples/OnCreatedDelegate Example")]
public class OnCreatedDelegateExample : MonoBehaviour
{

	/// <summary>
	/// Registers RunMe against the pool named "Audio", so that name must match the pool's.
	/// </summary>
	void Awake()
	{
		// Add the delegate to OnCreated
		PoolManager.Pools.AddOnCreatedDelegate("Audio", RunMe);
	}

	
	public void RunMe(SpawnPool pool)
	{	
		// Run your enhancing code here, using the passed in pool instance.		
	}

}
