/*
 * A pickup that returns itself to the Pickups pool once it falls below y = -10. While the player
 * holds a magnet and is within 3 units, it is pulled toward the player every frame.
 */
using UnityEngine;
using PathologicalGames;

public class Diamond : MonoBehaviour {
	public ParticleSystem ps;
	public GameManager gm;
	private Rigidbody2D rb;
	public bool fiveDiamond;
	public bool tenDiamond;
	// Use this for initialization
	void Start () {

		gm = GameObject.Find ("Game Manager").GetComponent<GameManager> ();
		rb = GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.transform.position.y <= -10) {
			PoolManager.Pools["Pickups"].Despawn (gameObject.transform);
		}

		if (gm != null) {
			if (gm.player.hasMagnet) {
				if (Vector3.Distance (gm.player.gameObject.transform.position, transform.position) <= 3) {
					// The force grows with distance: at 2 units away the push is 200.
					rb.AddForce ((gm.player.gameObject.transform.position - transform.position) * 100);
				}
			} 
		} 
	}

	public void PlayParticles(){
		ps.Play ();
	}
}
