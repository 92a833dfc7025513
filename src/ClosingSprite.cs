using UnityEngine;
using PathologicalGames;

public class ClosingSprite : MonoBehaviour {
	private GameManager gm;
	// Use this for initialization
	void Start () {
		gm = GameObject.Find ("Game Manager").GetComponent<GameManager> ();
	
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.transform.position.y <= -22) {
			PoolManager.Pools["Hazards"].Despawn (gameObject.transform);
			// Clears the flag so another spike hazard may be spawned once this one leaves.
			gm.enemyFactory.spikesOnScreen = false;
		}

	}
}
