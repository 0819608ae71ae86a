/*
 * Writes the object's name and its SpawnPool's poolName to the log from OnSpawned and OnDespawned,
 * the two methods that receive the pool.
 */
using UnityEngine;
using PathologicalGames;

[AddComponentMenu("Pool Manager/Examples/OnSpawned and OnDespawned Example")]
public class OnSpawnedExample : MonoBehaviour 
{

	void OnSpawned(SpawnPool pool) 
	{
		Debug.Log(string.Format(
					"OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'." , 
					name , pool.poolName));
	}
	
	
	void OnDespawned(SpawnPool pool)
	{
		Debug.Log(string.Format(
					"OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'." , 
					name , pool.poolName));
	}
	
}
