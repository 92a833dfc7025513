/*
 * Runs a pooled boss. It glides to y 2 over five seconds, then three seconds later swings between
 * x -2 and 2 while firing three-bullet volleys every shootingSpeed seconds. Each player bullet
 * costs one health. At zero, die plays effects, notifies the GameManager, scatters 30 pink
 * diamonds, hides the boss, clears its active bullets and despawns it after five seconds. On the
 * first activation, OnEnable runs before Start has found gm, so Start handles the first spawn and
 * OnEnable handles each reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class BossTwo : MonoBehaviour {
    public GameObject healthBarFill;
    public float health;
    public float maxHealth;

    //shooting

    public GameObject bullet;
    public float shootingSpeed;
    public float bulletSpeed;

    //particle systems

    public ParticleSystem deathPs;
    public ParticleSystem hitPs;
    public GameManager gm;
    public ObjManager objManager;

    /// <summary>
    /// Every fired bullet is added here so die can return any that are still active. Only die
    /// empties the list.
    /// </summary>
    public List<GameObject> bulletsOnScreen;

    void Start () {
        iTween.MoveTo(gameObject, iTween.Hash(


            "y", 2f,
            "time", 5

            ));
        gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
        objManager = GameObject.Find("Object Manager").GetComponent<ObjManager>();

    
        // Shooting and side-to-side motion begin three seconds in, while the five-second descent
        // is still running.
        Invoke("startFloating", 3.0f);

      
	}

    public void OnEnable()
    {
        if (gm)
        {

            iTween.MoveTo(gameObject, iTween.Hash(


                "y", 2f,
                "time", 5

                ));

            // Each reuse shortens the gap between volleys by 0.2 s, and the value carries over
            // between spawns, down to 0.2 s.
            shootingSpeed = Mathf.Max(shootingSpeed - .2f, .2f);

          
            gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
            gameObject.GetComponent<BoxCollider2D>().enabled = true;
            objManager = GameObject.Find("Object Manager").GetComponent<ObjManager>();
            healthBarFill.transform.parent.gameObject.SetActive(true);
            health = maxHealth;
            healthBarFill.transform.localScale = new Vector3(health / maxHealth, 1, 0);

            Invoke("startFloating", 3.0f);

        }

    }


    void Update () {



	}

    void die()
    {
        deathPs.Play();


        gm.bossDefeated();

        produceDiamond();
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        // The five-second delay lets deathPs play. CancelInvoke then stops the repeating
        // startShooting and any pending startFloating.
        PoolManager.Pools["Bosses"].Despawn(gameObject.transform, 5.0f);
        CancelInvoke();
        healthBarFill.transform.parent.gameObject.SetActive(false);
        foreach (GameObject bullet in bulletsOnScreen)
        {
            // Bullets that are already back in the pool are inactive and are skipped, so they are
            // not despawned twice.
            if (bullet.activeInHierarchy)
            {
                PoolManager.Pools["Bullets"].Despawn(bullet.transform);
            }
        }
        bulletsOnScreen.Clear();
    }

    void produceDiamond()
    {
        int n = 0;
        while (n < 30)
        {
            Transform diamond = PoolManager.Pools["Pickups"].Spawn(objManager.pinkDiamond);
            diamond.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
            // The int overload of Random.Range excludes its maximum, so each diamond gets a
            // sideways force of -80 to 79 and an upward force of 100 to 199, which spreads them in
            // an upward burst.
            diamond.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-80, 80), Random.Range(100, 200)));
            n++;

        }


    }





    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("PlayerBullet") && col.gameObject.activeInHierarchy)
        {

            hitPs.gameObject.transform.position = col.gameObject.transform.position;
            hitPs.Play();
            // Every hit removes exactly one point, regardless of the player's bullet damage. With
            // maxHealth 20, the boss takes 20 hits.
            health--;
            if (healthBarFill.transform.localScale.x > 0f)
            {
                healthBarFill.transform.localScale = new Vector3(health / maxHealth, 1, 0);
            }

            if (health <= 0)
            {
                die();
            }

            // The bullet is returned to the pool on every hit, including the killing one.
            PoolManager.Pools["Bullets"].Despawn(col.gameObject.transform);
        }
    }

    void startFloating()
    {

        // InvokeRepeating reads shootingSpeed once, here, so a value lowered in OnEnable applies
        // from this call on. The first volley fires one second after startFloating.
        InvokeRepeating("startShooting", 1.0f, shootingSpeed);
        moveRight();
    }

    public void moveRight()
    {
        // moveRight and moveLeft name each other as oncomplete callbacks on this object, so the
        // 1.5-second swing keeps alternating.
        iTween.MoveTo(gameObject, iTween.Hash(

            "x", 2,
            "time", 1.5f,
            "looptype", iTween.LoopType.none,
            "easetype", "easeInOutSine",
            "oncomplete", "moveLeft",
            "oncompletetarget", gameObject




            ));



    }

    public void moveLeft()
    {
        iTween.MoveTo(gameObject, iTween.Hash(

            "x", -2,
            "time", 1.5f,
            "looptype", iTween.LoopType.none,
            "easetype", "easeInOutSine",
            "oncomplete", "moveRight",
            "oncompletetarget", gameObject




            ));


    }






    void startShooting()
    {
        float diff = 0;


        int n = 0;

        while (n < 3)
        {
            objManager.gm.sounds.playBossShoot();

            Transform bullet = PoolManager.Pools["Bullets"].Spawn(this.bullet);
            // diff takes the values 0, 0.5 and 1, so the volley spans from the boss's x to one
            // unit to its right. Each bullet falls at 6 units per second.
            bullet.position = new Vector2(gameObject.transform.position.x + diff, gameObject.transform.position.y);
            bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -6f);
            diff += .5f;
            n++;

            bulletsOnScreen.Add(bullet.gameObject);



        }

    }




}
