/*
 * A pooled enemy that falls at the game's enemy speed, takes bullet damage and drops one random
 * pickup when it dies. startMoving resets it for each spawn and takes its health ceiling from the
 * game manager. A lethal hit or die() hides the enemy, counts the kill, removes it from the
 * factory's on-screen list and despawns it after two seconds. Falling below y = -10 despawns it at
 * once.
 */
using UnityEngine;
using System;
using PathologicalGames;
using TMPro;
public class Enemy : MonoBehaviour {
	public float chanceOfShooting;
	public float health;
	public bool isAlive;
	public float movementSpeed ;

	private Rigidbody2D rb;
	private TextMeshPro healthText;
	private ParticleSystem particles;
	public float maxHealth;
	public ObjManager objManager;
	public GameObject healthBar;
	public GameObject healthBarFill;
	public float totalHealth;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D>();
		// The death particles come from the third child, while DiamondEnemy uses the second.
		particles = gameObject.transform.GetChild (2).GetComponent<ParticleSystem> ();
		objManager = GameObject.Find ("Object Manager").GetComponent<ObjManager>();
		totalHealth = health;
	}
	public void die(){
		isAlive = false;
		objManager.gm.kills++;
		particles.Play();
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<PolygonCollider2D>().enabled = false;
		healthBarFill.transform.parent.gameObject.SetActive (false);
		if (objManager.gm.enemyFactory.enemiesOnScreen.Contains(gameObject)){
			objManager.gm.enemyFactory.enemiesOnScreen.Remove(gameObject);
		}
		produceDiamond ();
		objManager.gm.sounds.playEnemyDie ();
		Invoke("despawn",2);
	}
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.CompareTag ("PlayerBullet") && col.gameObject.activeInHierarchy) {
			health-=objManager.gm.player.bulletDamage;
			if (healthBarFill.transform.localScale.x > 0) {
				// For example, 30 damage against a max of 100 leaves 70 and a fill of 0.7. The
				// fill is not rescaled once its scale is zero or below.
				healthBarFill.transform.localScale = new Vector3 (health / maxHealth, 1, 0);
			}
			col.gameObject.GetComponent<PlayerBullet>().isAlive=false;
			// isAlive stops a second lethal hit within the two-second window from counting another
			// kill or dropping another pickup.
			if (health <= 0 && isAlive) {
				isAlive = false;
				objManager.gm.kills++;
				particles.Play();
				GetComponent<SpriteRenderer>().enabled = false;
				GetComponent<PolygonCollider2D>().enabled = false;
				healthBarFill.transform.parent.gameObject.SetActive (false);
				produceDiamond ();
				objManager.gm.sounds.playEnemyDie ();
				if (objManager.gm.enemyFactory.enemiesOnScreen.Contains(gameObject)){
					objManager.gm.enemyFactory.enemiesOnScreen.Remove(gameObject);
				}

				Invoke("despawn",2);
			} else if (isAlive){
				PoolManager.Pools["Bullets"].Despawn(col.gameObject.transform);
			}


		}
	}
	void produceDiamond(){
		// One roll decides the drop: up to 0.9 gives a pink diamond, up to 0.94 a five-diamond, up
		// to 0.98 a ten-diamond, up to 0.99 a magnet, and anything higher a pow. For example, 0.95
		// gives a ten-diamond. Powerups come from their own pool.
		float rand = UnityEngine.Random.value;
		if (rand <= 0.9) {
			Transform newOb = PoolManager.Pools["Pickups"].Spawn (objManager.pinkDiamond);
			newOb.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
		} else if (rand <= 0.94) {
			Transform newOb = PoolManager.Pools["Pickups"].Spawn (objManager.fiveDiamond);
			newOb.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
		} else if (rand <= 0.98) {
			Transform newOb = PoolManager.Pools["Pickups"].Spawn (objManager.tenDiamond);
			newOb.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
		} else if (rand <= 0.99) {
			Transform newOb = PoolManager.Pools["Powerups"].Spawn (objManager.magnet);
			newOb.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
		} else {
			Transform newOb = PoolManager.Pools["Powerups"].Spawn (objManager.pow);
			newOb.position = new Vector2 (gameObject.transform.position.x, gameObject.transform.position.y);
		}

	}
	void despawn(){
		// This is skipped if startMoving revived the enemy before the delayed call fired.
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
		// Fetches the cached references when startMoving runs before Start.
		if (!rb){
			particles = gameObject.transform.GetChild (2).GetComponent<ParticleSystem> ();
			objManager = GameObject.Find ("Object Manager").GetComponent<ObjManager>();
			rb = GetComponent<Rigidbody2D>();
		}
		healthBarFill.transform.parent.gameObject.SetActive (true);
		isAlive = true;
		// maxHealth is refreshed from the game manager on every spawn, so enemies spawned later
		// can have a different ceiling.
		maxHealth = objManager.gm.currEnemyHealthMax;
		health = objManager.gm.currEnemyHealthMax;
		healthBarFill.transform.localScale = new Vector3 (health / maxHealth, 1, 0);
		GetComponent<SpriteRenderer>().enabled = true;
		GetComponent<PolygonCollider2D>().enabled = true;
		rb.velocity = new Vector2 (0, -objManager.gm.getEnemyMovementSpeed());
	}
}
