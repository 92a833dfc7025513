/*
 * A boss that glides to y = 2, then bobs and fires volleys of ten aimed shots at half-second
 * spacing. startFloating repeats startShooting at the shootingSpeed interval. startShooting begins
 * a shoot repetition only between volleys, and shoot counts up to ten and then cancels itself.
 * Each player bullet costs the boss one health point. At zero, die stops all pending calls, clears
 * the boss's bullets, drops thirty diamonds and returns the boss to the Bosses pool after five
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class PurpleTriangleBoss : MonoBehaviour {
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
	int shotCount;

	void Start () {
		iTween.MoveTo(gameObject, iTween.Hash ("y", 2f, "time", 5));
		gm = GameObject.Find ("Game Manager").GetComponent<GameManager> ();
		objManager = GameObject.Find ("Object Manager").GetComponent<ObjManager> ();
		Invoke ("startFloating", 5);
	}

	public void OnEnable(){
		// gm is set only in Start, and the first enable comes before Start, so that first enable
		// skips this block. Later reactivations from the pool reset health and the shot count and
		// schedule floating again.
		if (gm){
			iTween.MoveTo(gameObject, iTween.Hash ("y", 2f, "time", 5));
			// Each respawn shortens the volley interval by 0.1 seconds, e.g. 3.0 becomes 2.9 then
			// 2.8, down to 0.1 seconds.
			shootingSpeed = Mathf.Max(shootingSpeed - 0.1f, 0.1f);
			gm = GameObject.Find ("Game Manager").GetComponent<GameManager> ();
			gameObject.GetComponent<SpriteRenderer> ().enabled = true;
			gameObject.GetComponent<PolygonCollider2D>().enabled = true;
			objManager = GameObject.Find ("Object Manager").GetComponent<ObjManager> ();
			healthBarFill.transform.parent.gameObject.SetActive (true);
			health = maxHealth;
			shotCount = 0;
			healthBarFill.transform.localScale = new Vector3 (health / maxHealth, 1, 0);
			Invoke ("startFloating", 5);
		}
	}
	void Update () {
	
	}

	void die(){
		deathPs.Play ();
		gm.bossDefeated ();
		produceDiamond ();
		gameObject.GetComponent<SpriteRenderer> ().enabled = false;
		gameObject.GetComponent<PolygonCollider2D>().enabled = false;
		// The object stays in the scene for five more seconds with its sprite and collider off.
		// CancelInvoke then drops every pending startFloating, startShooting and shoot call.
		PoolManager.Pools["Bosses"].Despawn(gameObject.transform, 5);
		CancelInvoke ();
		healthBarFill.transform.parent.gameObject.SetActive (false);
		// Bullets already returned to the pool are inactive and are skipped to avoid a double
		// despawn; the list is then emptied for the next life.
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
			// Each hit removes exactly one point, whatever the player's bullet damage. With
			// maxHealth 50, ten hits leave a fill of 0.8.
			health--;
			if (healthBarFill.transform.localScale.x > 0) {
				healthBarFill.transform.localScale = new Vector3 (health / maxHealth, 1, 0);
			}
			if (health <= 0) {
				die ();
			}
			// This also runs after die, so the killing bullet goes back to the pool as well.
			PoolManager.Pools["Bullets"].Despawn(col.gameObject.transform);
		}
	}

	void startFloating(){

		iTween.MoveTo(gameObject, iTween.Hash ("y", transform.position.y + 2.5f, "time", 1f, "looptype", iTween.LoopType.pingPong, "easetype", "easeInOutSine"));
		// shootingSpeed is read only here, so a change to it takes effect from the next
		// startFloating.
		InvokeRepeating ("startShooting", 1, shootingSpeed);
	}
	void shoot(){
		// A volley is 10 shots; only the repeating shoot is cancelled, so the next startShooting
		// begins the next volley.
		if (shotCount >= 10) {
			CancelInvoke ("shoot");
			shotCount = 0;
			return;
		}
		objManager.gm.sounds.playBossShoot ();
		Transform newBullet = PoolManager.Pools["Bullets"].Spawn (bullet);
		newBullet.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
		// The force scales with the offset from the boss to the player, so more distant targets
		// get faster bullets. At 4 units away the force is 120.
		newBullet.GetComponent<Rigidbody2D> ().AddForce ((gm.player.gameObject.transform.position - transform.position) * 30);
		bulletsOnScreen.Add (newBullet.gameObject);
		shotCount++;
	}
	void startShooting(){
		// shotCount counts the volley's shots, so a call during a volley adds no second shoot.
		if (shotCount != 0) {
			return;
		}
		InvokeRepeating ("shoot", 1, 0.5f);
	}
}
