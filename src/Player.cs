using UnityEngine;
using PathologicalGames;
using TMPro;

/// <summary>
/// The tank: fires while startShooting, picks up diamonds and the magnet, and ends the run when an
/// enemy, a bomb, a boss, a boss bullet or a hazard reaches it.
/// </summary>
public class Player : MonoBehaviour
{
    public float bulletDamage;
    public bool hasMagnet;
    public bool startShooting;
    public int currTank;
    public GameObject bullet;
    public GameObject pointsText;
    public float shootingSpeed;
    public float bulletSpeed;
    GameManager gm;

    void Start()
    {
        gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
        InvokeRepeating("shoot", shootingSpeed, shootingSpeed);
    }

    void shoot()
    {
        if (!startShooting)
        {
            return;
        }
        Transform newBullet = PoolManager.Pools["Bullets"].Spawn(bullet);
        newBullet.position = gameObject.transform.position;
        newBullet.GetComponent<Rigidbody2D>().velocity = new Vector2(0, bulletSpeed);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        Diamond diamond = col.gameObject.GetComponent<Diamond>();
        if (diamond)
        {
            int points = diamond.fiveDiamond ? 5 : diamond.tenDiamond ? 10 : 1;
            gm.currDiamondsAvail += points;
            diamond.PlayParticles();
            gm.sounds.playPinkDiamond();
            PoolManager.Pools["Pickups"].Despawn(col.gameObject.transform);
            // The points show where the diamond was, and go back to their pool.
            Transform text = PoolManager.Pools["Bullets"].Spawn(pointsText);
            text.position = col.gameObject.transform.position;
            text.GetComponent<TextMeshPro>().SetText("+" + points);
            text.GetComponent<PointsText>().removeText();
        }
        else if (col.gameObject.CompareTag("Magnet"))
        {
            hasMagnet = true;
            gm.sounds.playMagnet();
            PoolManager.Pools["Powerups"].Despawn(col.gameObject.transform);
        }
        else if ((col.gameObject.CompareTag("Enemy") || col.gameObject.CompareTag("PinkDiamond")) && startShooting)
        {
            gm.endGame();
        }
    }
}
