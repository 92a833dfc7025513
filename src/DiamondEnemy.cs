/*
 * A pooled enemy that falls at the game's enemy speed, loses health to player bullets and scatters
 * up to ten diamond pickups when it dies. startMoving prepares it for each spawn. A lethal hit or
 * die() hides the sprite, collider and health bar, counts the kill, removes the enemy from the
 * factory's on-screen list and despawns it two seconds later. Dropping below y = -10 despawns it
 * at once.
 */
using UnityEngine;
using System;
using PathologicalGames;
using TMPro;
public class DiamondEnemy : MonoBehaviour {
	public float chanceOfShooting;
	public float health;

	public bool isAlive;
	public float movementSpeed;

	private Rigidbody2D rb;
	private TextMeshPro healthText;
	private ParticleSystem particles;
	public int maxHealth;
	public ObjManager objManager;
	public GameObject healthBar;
	public GameObject healthBarFill;
	public float totalHealth;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D>();
		particles = gameObject.transform.GetChild (1).GetComponent<ParticleSystem> ();
		objManager = GameObject.Find ("Object Manager").GetComponent<ObjManager>();
		totalHealth = health;
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.CompareTag ("PlayerBullet") && col.gameObject.activeInHierarchy) {
			health -= objManager.gm.player.bulletDamage;
			// Health 3 with maxHealth 5 gives a fill width of 0.6. Once the fill is at zero or
			// below, it is no longer rescaled.
			if (healthBarFill.transform.localScale.x > 0) {
				healthBarFill.transform.localScale = new Vector3 (health / maxHealth, 1, 0);
			}
			// Every hit marks the bullet dead, but the bullet goes back to the pool only when the
			// enemy is alive and survives the hit.
			col.gameObject.GetComponent<PlayerBullet>().isAlive=false;
			// isAlive stops a further lethal hit during the two-second delay from repeating the
			// kill, the drop and the sound.
			if (health <= 0  && isAlive) {
				isAlive = false;
				objManager.gm.kills++;
				particles.Play();
				GetComponent<SpriteRenderer>().enabled = false;
				GetComponent<PolygonCollider2D>().enabled = false;
				healthBarFill.transform.parent.gameObject.SetActive (false);
				produceDiamond ();
				objManager.gm.sounds.playDiamondEnemyDie ();
				if (objManager.gm.enemyFactory.enemiesOnScreen.Contains(gameObject)){
					objManager.gm.enemyFactory.enemiesOnScreen.Remove(gameObject);
				}
				// despawn checks isAlive again, so if startMoving revives the enemy in the
				// meantime, the despawn has no effect.
				Invoke("despawn",2);
			} else if (isAlive){
				PoolManager.Pools["Bullets"].Despawn(col.gameObject.transform);
			}

		}
	}
	void produceDiamond(){
		// Ten separate rolls: up to 0.85 gives a pink diamond, up to 0.9 a five-diamond, up to
		// 0.95 a ten-diamond, and above that nothing. Each pickup is pushed sideways by a force in
		// [-80, 80) and upward by one in [100, 200).
		for (int i = 0; i < 10; i++) {
			float rand = UnityEngine.Random.value;
			if (rand <= 0.85) {
				Transform newOb = PoolManager.Pools ["Pickups"].Spawn (objManager.pinkDiamond);
				newOb.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
				newOb.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (UnityEngine.Random.Range (-80, 80), UnityEngine.Random.Range (100, 200)));
			} else if (rand <= 0.9) {
				Transform newOb = PoolManager.Pools ["Pickups"].Spawn (objManager.fiveDiamond);
				newOb.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
				newOb.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (UnityEngine.Random.Range (-80, 80), UnityEngine.Random.Range (100, 200)));
			} else if (rand <= 0.95) {
				Transform newOb = PoolManager.Pools ["Pickups"].Spawn (objManager.tenDiamond);
				newOb.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
				newOb.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (UnityEngine.Random.Range (-80, 80), UnityEngine.Random.Range (100, 200)));
			}
		}
	}
	public void die(){
		isAlive = false;
		objManager.gm.kills++;
		particles.Play();
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<PolygonCollider2D>().enabled = false;
		healthBarFill.transform.parent.gameObject.SetActive (false);
		produceDiamond ();
		objManager.gm.sounds.playDiamondEnemyDie ();
		if (objManager.gm.enemyFactory.enemiesOnScreen.Contains(gameObject)){
			objManager.gm.enemyFactory.enemiesOnScreen.Remove(gameObject);
		}
		Invoke("despawn",2);
	}
	void despawn(){
		if (!isAlive) {
			PoolManager.Pools["Enemies"].Despawn(gameObject.transform);
		}
	}
	// Update is called once per frame
	void Update () {
		if (gameObject.transform.position.y <= -10) {
			PoolManager.Pools["Enemies"].Despawn (gameObject.transform);
			if (objManager.gm.enemyFactory.enemiesOnScreen.Contains(gameObject)){
				objManager.gm.enemyFactory.enemiesOnScreen.Remove(gameObject);
			}
		}
	}
	public void startMoving(){
		// startMoving can run on a pooled object before its Start, so the cached references are
		// fetched here while rb is still unset.
		if (!rb){
			particles = gameObject.transform.GetChild (1).GetComponent<ParticleSystem> ();
			objManager = GameObject.Find ("Object Manager").GetComponent<ObjManager>();
			rb = GetComponent<Rigidbody2D>();
		}
		healthBarFill.transform.parent.gameObject.SetActive (true);
		isAlive = true;
		health = maxHealth;
		// This is always 1, since health was just set to maxHealth.
		healthBarFill.transform.localScale = new Vector3 (health / maxHealth, 1, 0);
		GetComponent<SpriteRenderer>().enabled = true;
		GetComponent<PolygonCollider2D>().enabled = true;
		rb.velocity = new Vector2 (0, -objManager.gm.getEnemyMovementSpeed());
	}
}
