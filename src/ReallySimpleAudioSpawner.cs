using UnityEngine;
using System.Collections;

using PathologicalGames;

public class ReallySimpleAudioSpawner : MonoBehaviour
{
	public AudioSource prefab;
	public AudioSource musicPrefab;
	public float spawnInterval = 2f;
	
	private SpawnPool pool;
	
	void Start()
	{
		// The SpawnPool must sit on this same GameObject.
		pool = GetComponent<SpawnPool>();
		StartCoroutine( Spawner() );
		// Music only runs when a prefab is assigned. The short effects always spawn.
		if ( musicPrefab != null )
			StartCoroutine( MusicSpawner() );
	}
	
	IEnumerator MusicSpawner()
	{
		// FYI -- You can make the pool speak to the control the music too or have
		// the sounds call back to another script that handles music.
		
		AudioSource music = pool.Spawn( musicPrefab );
		
		// Let the music play for a bit and despawn it
		yield return new WaitForSeconds( 2f );
		// This despawns while the clip is still playing.
		pool.Despawn( music.transform );
		
		// Let it despawn and have some silence
		yield return new WaitForSeconds( 1f );
		
		// Ahh! Silence is so nice.
		
		// Turn the music back on
		music = pool.Spawn( musicPrefab );
		
		// Let it play a bit and... you know, do the stop thing.
		yield return new WaitForSeconds( 2f );
		// Stopping does not despawn, so this instance stays out of the pool and the next Spawn
		// takes another one.
		music.Stop();
		
		// Ok, it is back off!
		yield return new WaitForSeconds( 1f );
		
		// And try the stop thing with despawning.
		music = pool.Spawn( musicPrefab );
		yield return new WaitForSeconds( 2f );
		// The coroutine ends here, leaving this stopped instance spawned.
		music.Stop();
	}
	
	IEnumerator Spawner()
	{
		// NOTE: See ParticleWaitTest.cs for how to wait for particles to finish.
		// It works the same for audio.
		
		while ( true )
		{
			// NOTE: If you intend on using the AudioSource, don't disable it
			// This actually adds to the Spawn time and also there seems to be
			// a bug with toggling AudioSources that leaves them in a bad state.
			AudioSource source = pool.Spawn( prefab, transform.position, transform.rotation );
			// The float overload, so each sound gets a pitch from 0.7 to 1.4.
			source.pitch = Random.Range( 0.7f, 1.4f );
			yield return new WaitForSeconds( spawnInterval );
		}
	}
}
