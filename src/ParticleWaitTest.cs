using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ParticleWaitTest : MonoBehaviour
{
	public string particlesPoolName;
	public ParticleSystem particleSystemPrefab;
	public float spawnInterval = 0.25f;
	
	IEnumerator Start()
	{
		// Cache these handy things
		SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];
		// The pool is looked up once, so a pool created later under the same name is not seen
		// here.
		ParticleSystem prefab = particleSystemPrefab;
		// Every spawn uses the prefab's own stored position and rotation, not this object's.
		Vector3 prefabXform = particleSystemPrefab.transform.position;
		Quaternion prefabRot = particleSystemPrefab.transform.rotation;
		
		// Loop and spawn a particle
		while ( true )
		{
			yield return new WaitForSeconds( spawnInterval );
			
			// IsAlive(true) also counts child systems. Polling every 3 s means a finished emitter
			// can go unnoticed for up to 3 s.
			ParticleSystem emitter = particlesPool.Spawn( prefab, prefabXform, prefabRot );
			
			// Easiest way to wait for a particle system is to wait until it
			// isn't alive. No points for style here...
			while ( emitter.IsAlive( true ) )
				yield return new WaitForSeconds( 3f );
			
			ParticleSystem inst = particlesPool.Spawn( prefab, prefabXform, prefabRot );
			// This despawn is delayed 2 s, and the spawn after the 2 s wait below can land in the
			// same frame, so it may get this very instance.
			particlesPool.Despawn( inst.transform, 2f );
			
			// NOTE: Be aware that spawning an emitter before it is done
			// despawning can yield unexpected results. This will spawn before
			// the emitter above finishes despawning and it may return the same 
			// emitter from the pool.
			yield return new WaitForSeconds( 2f );
			
			particlesPool.Spawn( prefab, prefabXform, prefabRot );
		}
	}
}
