/*
 * Runs a pooled bomb enemy. startMoving resets its health, shows it and sends it falling at the
 * game manager's enemy speed. Each player bullet subtracts the player's bulletDamage. When health
 * reaches zero, the bomb hides itself, clears the factory's bomb flag, kills every enemy on screen
 * and despawns two seconds later. The bomb also despawns once it falls to y -10.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PathologicalGames;

public class Bomb : MonoBehaviour
{
    public float health;
    public bool isAlive;
    public float movementSpeed;

    Rigidbody2D rb;
    TextMeshPro healthText;
    ParticleSystem particles;
    public ParticleSystem litParticles;
    /// <summary>
    /// Health is reset to this value, and the bar fill scale is health divided by it. For example,
    /// health 3 of maxHealth 6 gives a fill of 0.5.
    /// </summary>
    public float maxHealth;
    public ObjManager objManager;
    public GameObject healthBar;
    public GameObject healthBarFill;
    public float totalHealth;


    // Use this for initialization
    void Start()
    {

        rb = GetComponent<Rigidbody2D>();
        particles = gameObject.transform.GetChild(1).GetComponent<ParticleSystem>();
        objManager = GameObject.Find("Object Manager").GetComponent<ObjManager>();
        totalHealth = health;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("PlayerBullet") && col.gameObject.activeInHierarchy)
        {
            health -= objManager.gm.player.bulletDamage;

            // Once the fill's x scale reaches zero or below, later hits leave the bar as it is.
            if (healthBarFill.transform.localScale.x > 0f)
            {
                healthBarFill.transform.localScale = new Vector3(health / maxHealth, 1, 0);
            }

            col.gameObject.GetComponent<PlayerBullet>().isAlive = false;
            // The isAlive check lets only the first lethal hit run the death sequence.
            if (health <= 0 && isAlive)
            {
                isAlive = false;
                particles.Play();
                GetComponent<SpriteRenderer>().enabled = false;
                GetComponent<PolygonCollider2D>().enabled = false;
                healthBarFill.transform.parent.gameObject.SetActive(false);
                objManager.gm.enemyFactory.bombOnScreen = false;
                litParticles.Stop(true);
                // The delay leaves time for the death particles to play before the bomb returns to
                // the pool.
                Invoke("despawn", 2);
                killAllEnemies();

            }
            else if (isAlive)
            {
                PoolManager.Pools["Bullets"].Despawn(col.gameObject.transform);
            }

        }
    }

    void killAllEnemies()
    {
        // ToArray iterates over a copy, so entries can be removed from enemiesOnScreen inside the
        // loop without breaking the enumeration.
        foreach(GameObject enemy in objManager.gm.enemyFactory.enemiesOnScreen.ToArray())
        {
            objManager.gm.enemyFactory.enemiesOnScreen.Remove(enemy);

            // Objects tagged PinkDiamond carry DiamondEnemy rather than Enemy, so the tag picks
            // which die to call.
            if (enemy.CompareTag("PinkDiamond"))
            {
                enemy.GetComponent<DiamondEnemy>().die();

            }

            else
            {
                enemy.GetComponent<Enemy>().die();
            }
        }
    }

    void despawn()
    {
        // If startMoving has revived the bomb during the two-second delay, isAlive is true again
        // and the despawn is skipped.
        if (!isAlive)
        {
            PoolManager.Pools["Enemies"].Despawn(gameObject.transform);
            litParticles.Stop(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.transform.position.y <= -10)
        {
            PoolManager.Pools["Enemies"].Despawn(gameObject.transform);
        }
    }

    public void startMoving()
    {
        // When startMoving is called before Start has run, rb is still null, so the references
        // that Start caches are fetched here.
        if (!rb)
        {
            particles = gameObject.transform.GetChild(1).GetComponent<ParticleSystem>();
            objManager = GameObject.Find("Object Manager").GetComponent<ObjManager>();
            rb = GetComponent<Rigidbody2D>();
        }
        litParticles.Play();
        healthBarFill.transform.parent.gameObject.SetActive(true);
        isAlive = true;
        health = maxHealth;
        healthBarFill.transform.localScale = new Vector3(health / maxHealth, 1, 0);
        GetComponent<SpriteRenderer>().enabled = true;
        GetComponent<PolygonCollider2D>().enabled = true;

        // The negative y velocity makes the bomb fall.
        rb.velocity = new Vector2(0, -objManager.gm.getEnemyMovementSpeed());
    }

}
