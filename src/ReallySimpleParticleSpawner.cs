using UnityEngine;
using System.Collections;

using PathologicalGames;

public class ReallySimpleParticleSpawner : MonoBehaviour
{
	public string poolName;
	public ParticleSystem prefab;
	public float spawnInterval = 1f;
	
	void Start()
	{
		StartCoroutine( ParticleSpawner() );
	}
	
	IEnumerator ParticleSpawner()
	{
		// NOTE: See ParticleWaitTest.cs for how to wait for particles to finish.
		// It works the same for audio.
		
		while ( true )
		{
			// The first spawn happens at once, then one every spawnInterval. The pool is looked up
			// by name each time.
			PoolManager.Pools[poolName].Spawn( prefab, transform.position, transform.rotation );
			yield return new WaitForSeconds( spawnInterval );
		}
	}
}
