/*
 * Spawns the particle prefab at this transform from the pool named poolName once immediately and
 * then every spawnInterval seconds, looking the pool up by name on each spawn.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

[AddComponentMenu("Pool Manager/Examples/Really Simple Particle Spawner Example")]
public class ReallySimpleParticleSpawner : MonoBehaviour 
{
	public string poolName;
	public ParticleSystem prefab;
	public float spawnInterval = 1f;
	
	void Start()
	{
		StartCoroutine( ParticleSpawner() );
	}
	
	
	private IEnumerator ParticleSpawner()
	{
		while( true ) 
		{		
			PoolManager.Pools[poolName].Spawn( prefab, transform.position, transform.rotation );		
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
