using UnityEngine;

using PathologicalGames;

/// <summary>
/// Logs once for each time a SpawnPool named poolName is created.
/// </summary>
public class OnCreatedDelegateExample : MonoBehaviour
{
	/// <summary>
	/// Must equal the target SpawnPool's poolName, or RunMe never fires.
	/// </summary>
	public string poolName = "Shapes";
	
	void Awake()
	{
		// NOTE: If you did this in "Start" instead of "Awake", sometimes
		// the SpawnPool would already be instantiated and the delegate would
		// never fire. However, the behaviours in the pool would still call
		// OnSpawned, etc.
		PoolManager.Pools.AddOnCreatedDelegate( poolName, RunMe );
	}
	
	// NOTE: The delegate param makes sure this method matches the signature
	// required, otherwise AddOnCreatedDelegate() will reject it
	public void RunMe( SpawnPool pool )
	{
		Debug.Log( string.Format( "OnCreatedDelegateExample RunMe ran for pool {0}",
			pool.poolName ) );
	}
}
