/*
 * Every spawnInterval seconds, spawns the AudioSource prefab at this transform from the SpawnPool
 * on the same GameObject, and gives each instance a random pitch between 0.7 and 1.4.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

[AddComponentMenu("Pool Manager/Examples/Really Simple Audio Spawner Example")]
public class ReallySimpleAudioSpawner : MonoBehaviour 
{
	public AudioSource prefab;
	public float spawnInterval = 2f;
	
	private SpawnPool pool;
	
	void Start()
	{
		pool = GetComponent<SpawnPool>();
		StartCoroutine( Spawner() );
	}
	
	
	IEnumerator Spawner()
	{
		while( true ) 
		{
			AudioSource instAudioSource = pool.Spawn(prefab, transform.position, transform.rotation);
			instAudioSource.pitch = Random.Range(0.7f, 1.4f);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
