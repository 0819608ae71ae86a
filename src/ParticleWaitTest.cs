using UnityEngine;
using System.Collections;
using PathologicalGames;

[AddComponentMenu("Pool Manager/Examples/Particle Wait Test")]
public class ParticleWaitTest : MonoBehaviour 
{
	public string particlesPoolName;
	public ParticleSystem particleSystemPrefab;
	public float spawnInterval = 0.25f;
	
	
	/// <summary>
	/// The loop never ends, so this coroutine runs until the object is disabled or destroyed.
	/// </summary>
	IEnumerator Start()
	{
		SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];
		ParticleSystem prefab = particleSystemPrefab;
		Vector3 prefabXform = particleSystemPrefab.transform.position;
		Quaternion prefabRot = particleSystemPrefab.transform.rotation;
		
		while(true) 
		{
			yield return new WaitForSeconds(spawnInterval);
			
			// Spawn an emitter to wait on that wasn't under a transform that was despawned to being with
			ParticleSystem emitter = particlesPool.Spawn(prefab, prefabXform, prefabRot);
			// Wait until the Particle Emitter emits the last particle
			while( emitter.IsAlive(true) ) 
			{
				yield return new WaitForSeconds(3f);
			}
			
			// After it has emitted the last particle, despawn it. Also show it being 
			// despawned but living on.
			ParticleSystem inst = particlesPool.Spawn(prefab, prefabXform, prefabRot);
			// The despawn is delayed by 2 s, so the instance keeps playing meanwhile. The 2 s wait
			// below lets that delay pass before the next spawn.
			particlesPool.Despawn( inst.transform , 2f );
			yield return new WaitForSeconds(2f);
			particlesPool.Spawn(prefab, prefabXform, prefabRot);
		}
		
	}
}
