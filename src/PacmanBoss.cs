/*
 * Runs a pooled boss. It descends to y 2, and two seconds in, decideAttack starts repeating every
 * attackSpeed seconds. decideAttack dives only while movedBack is true: the boss lunges to a
 * random x at y -3.45 in one second, returns to (0.5, 3.2) over four seconds, and only then sets
 * movedBack again, so dives never overlap. Hits, the diamond burst and death work as in BossTwo.
 * OnEnable redoes the setup on reuse once Start has found gm.
 */
using UnityEngine;
using PathologicalGames;
public class PacmanBoss : MonoBehaviour {

    public GameObject healthBarFill;
    public float health;
    public float maxHealth;
    public GameObject bullet;
    public float attackSpeed;
    public float bulletSpeed;
    public ParticleSystem deathPs;
    public ParticleSystem hitPs;
    public GameManager gm;

     public ObjManager objManager;

    /// <summary>
    /// True means the boss is resting and may dive. It starts true so that the first decideAttack
    /// call attacks.
    /// </summary>
    public bool movedBack = true;


	// Use this for initialization
	void Start () {

        iTween.MoveTo(gameObject, iTween.Hash(


      "y", 2f,
      "time", 5

      )); 
        

        gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
        objManager = GameObject.Find("Object Manager").GetComponent<ObjManager>();

        InvokeRepeating("decideAttack", 2, attackSpeed);
 
     


    }

    void OnEnable()
    {
        if (gm)
        {
           
            iTween.MoveTo(gameObject, iTween.Hash(


                "y", 2f,
                "time", 5

                ));

            gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
            // Each reuse subtracts 0.5 s from attackSpeed, and the value carries over between
            // spawns, down to 0.5 s.
            attackSpeed = Mathf.Max(attackSpeed - .5f, .5f);
            
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
            gameObject.GetComponent<BoxCollider2D>().enabled = true;
            objManager = GameObject.Find("Object Manager").GetComponent<ObjManager>();
            healthBarFill.transform.parent.gameObject.SetActive(true);
            health = maxHealth;
            healthBarFill.transform.localScale = new Vector3(health / maxHealth, 1, 0);

            // Without this reset, a boss despawned between attackPlayer and doneMovingBack would
            // come back with movedBack false and never dive.
            movedBack = true;
            // The new interval is read here. For example, an attackSpeed of 3 becomes 2.5 after
            // one reuse.
            InvokeRepeating("decideAttack", 2, attackSpeed);

        }


    }

    // Update is called once per frame
    void Update () {



	}

    void die()
    {

        deathPs.Play();
     
        gm.bossDefeated();

        produceDiamond();
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        PoolManager.Pools["Bosses"].Despawn(gameObject.transform, 5.0f);
        // This stops the repeating decideAttack, so a dying boss starts no new dive.
        CancelInvoke();
        healthBarFill.transform.parent.gameObject.SetActive(false);

    }

    void produceDiamond()
    {
        int n = 0;
        while (n < 30)
        {
            Transform diamond = PoolManager.Pools["Pickups"].Spawn(objManager.pinkDiamond);
            diamond.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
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
            // One point is lost per hit, whatever the bullet's damage.
            health--;
            if (healthBarFill.transform.localScale.x > 0f)
            {
                healthBarFill.transform.localScale = new Vector3(health / maxHealth, 1, 0);
            }


            if (health <= 0)
            {
                die();
            }

            PoolManager.Pools["Bullets"].Despawn(col.gameObject.transform);
        }
    }






    public void decideAttack()
    {
        if (movedBack)
        {
            attackPlayer();
        }

    }

    void attackPlayer()
    {
        // The flag is cleared before moving, so every decideAttack call during the five-second
        // dive and return (1 s plus 4 s) does nothing.
        movedBack = false;

        iTween.MoveTo(gameObject, iTween.Hash(


    "x", Random.Range(-2.02f,2.04f ),

    "y", -3.45f,

    "time", 1f,

    "oncomplete", "moveback",
    "easetype", "easeInSine"

    ));
    }

    void moveback()
    {
        // Once this four-second return finishes, doneMovingBack re-enables diving.
        iTween.MoveTo(gameObject, iTween.Hash(


    "x",.5f,

    "y", 3.2f,

    "time", 4f,

    "easetype", "easeOutSine",
     "oncomplete", "doneMovingBack"


    ));


    }

    void doneMovingBack()
    {
        movedBack = true;
    }






}
