/*
 * Repeatedly instantiates a SpawnPool prefab, destroys it by name and creates it again after two
 * seconds, then clears every pool two seconds later, looping forever.
 */
using UnityEngine;
using System.Collections;

using PathologicalGames;

public class DeleteAndCreateInSameFrame : MonoBehaviour
{
	public SpawnPool poolPrefab;
	
	void Start()
	{
		StartCoroutine( DoIt() );
	}
	
	IEnumerator DoIt()
	{
		while ( true )
		{
			SpawnPool pool = Instantiate( poolPrefab );
			
			yield return new WaitForSeconds( 2f );
			
			PoolManager.Pools.Destroy( pool.poolName );
			pool = Instantiate( poolPrefab );
			
			yield return new WaitForSeconds( 2f );
			
			PoolManager.Pools.DestroyAll();
		}
	}
}
