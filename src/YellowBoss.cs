/*
 * A boss that glides to y = 2, then bobs and fires a fan of five bullets every shootingSpeed
 * seconds. Each player bullet costs it one health point. At zero, die cancels pending calls,
 * returns the bullets it fired, drops thirty diamonds and despawns itself with a five-second
 * delay. OnEnable repeats the setup for pooled respawns and skips the first enable, because gm is
 * still unset before Start.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class YellowBoss : MonoBehaviour {
	public GameObject healthBarFill;
	public float health;
	public float maxHealth;
	public GameObject bullet;
	public float shootingSpeed;
	public float bulletSpeed;
	public ParticleSystem deathPs;
	public ParticleSystem hitPs;
	public GameManager gm;
	public ObjManager objManager;
	public List<GameObject> bulletsOnScreen;
	void Start () {
		iTween.MoveTo(gameObject, iTween.Hash ("y", 2f, "time", 5));
		gm = GameObject.Find ("Game Manager").GetComponent<GameManager> ();
		objManager = GameObject.Find ("Object Manager").GetComponent<ObjManager> ();
		Invoke ("startFloating", 3);
	}

	void OnEnable(){
		if (gm){
			iTween.MoveTo(gameObject, iTween.Hash ("y", 2f, "time", 5));
			gm = GameObject.Find ("Game Manager").GetComponent<GameManager> ();
			// Each respawn cuts one whole second from the volley interval, e.g. 4 becomes 3 then
			// 2, down to 1 s.
			shootingSpeed = Mathf.Max(shootingSpeed - 1, 1);
			gameObject.GetComponent<SpriteRenderer> ().enabled = true;
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
			objManager = GameObject.Find ("Object Manager").GetComponent<ObjManager> ();
			healthBarFill.transform.parent.gameObject.SetActive (true);
			health = maxHealth;
			healthBarFill.transform.localScale = new Vector3 (health / maxHealth, 1, 0);
			Invoke ("startFloating", 3);
		}
	}
	
	void Update () {
		
	}
	void die(){
		deathPs.Play ();
		gm.bossDefeated ();
		produceDiamond ();
		gameObject.GetComponent<SpriteRenderer> ().enabled = false;
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		PoolManager.Pools["Bosses"].Despawn(gameObject.transform, 5);
		CancelInvoke ();
		healthBarFill.transform.parent.gameObject.SetActive (false);
		// Bullets already back in the pool are inactive, so they are skipped, which avoids
		// despawning them a second time.
		foreach (GameObject b in bulletsOnScreen) {
			if (b.activeInHierarchy) {
				PoolManager.Pools["Bullets"].Despawn(b.transform);
			}
		}
		bulletsOnScreen.Clear ();

	}	
	void produceDiamond(){
		for (int i = 0; i < 30; i++) {
			Transform newOb = PoolManager.Pools["Pickups"].Spawn (objManager.pinkDiamond);
			newOb.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
			newOb.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (-80, 80), Random.Range (100, 200)));
		}
	}
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.CompareTag ("PlayerBullet") && col.gameObject.activeInHierarchy) {
			hitPs.gameObject.transform.position = col.gameObject.transform.position;
			hitPs.Play ();
			// One point is lost per hit, regardless of bullet damage. With maxHealth 40, ten hits
			// leave a fill of 0.75.
			health--;
			if (healthBarFill.transform.localScale.x > 0) {
				healthBarFill.transform.localScale = new Vector3 (health / maxHealth, 1, 0);
			}
			if (health <= 0) {
				die ();
			}
			// This also runs after a killing hit, so every bullet that hits the boss is returned
			// to the pool.
			PoolManager.Pools["Bullets"].Despawn(col.gameObject.transform);
		}
	}

	void startFloating(){

		iTween.MoveTo(gameObject, iTween.Hash ("y", transform.position.y+1.5f, "time", 1f, "looptype", iTween.LoopType.pingPong, "easetype", "easeInOutSine"));
		// The interval is read only here, and OnEnable lowers it before this call is scheduled
		// again.
		InvokeRepeating ("startShooting", 1, shootingSpeed);
	}
	void startShooting(){
		// The first horizontal speed is between -2.5 and 0, and each later one adds a step of 0.5
		// to 1.1. For example, a start of -2.5 with a step of 1 gives -2.5, -1.5, -0.5, 0.5 and
		// 1.5, a fan that spreads to both sides.
		float speedMin = Random.Range (-2.5f, 0);
		float speedIncrement = Random.Range (0.5f, 1.1f);
		for (int i = 0; i < 5; i++) {
			objManager.gm.sounds.playBossShoot ();
			Transform newBullet = PoolManager.Pools ["Bullets"].Spawn (bullet);
			// Each bullet starts two units below the boss and falls at 3 units per second.
			newBullet.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y-2f);
			newBullet.GetComponent<Rigidbody2D> ().velocity = new Vector2 (speedMin, -3);
			speedMin += speedIncrement;
			bulletsOnScreen.Add (newBullet.gameObject);
		}
	}
}
