using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// During a run, sends in one enemy or hazard every spawnInterval seconds above the top of the
/// screen, and a boss once enough kills are counted.
/// </summary>
public class EnemyFactory : MonoBehaviour
{
    public List<GameObject> enemiesOnScreen;
    public bool bombOnScreen;
    public bool spikesOnScreen;
    public GameObject enemy;
    public GameObject diamondEnemy;
    public GameObject bomb;
    public GameObject spike;
    public GameObject closingSprite;
    public List<GameObject> bosses;
    public float spawnInterval;
    public int killsPerBoss;
    public float minX;
    public float maxX;
    public float spawnY;
    bool bossOnScreen;
    int bossAtKills;
    GameManager gm;

    void Start()
    {
        gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
    }

    public void startSpawning()
    {
        bossAtKills = killsPerBoss;
        CancelInvoke();
        InvokeRepeating("spawn", spawnInterval, spawnInterval);
    }

    public void stopSpawning()
    {
        CancelInvoke();
    }

    public void backToEnemies()
    {
        bossOnScreen = false;
        bossAtKills = gm.kills + killsPerBoss;
    }

    void spawn()
    {
        if (bossOnScreen)
        {
            return;
        }
        if (gm.kills >= bossAtKills)
        {
            // The four bosses take turns, one level each.
            bossOnScreen = true;
            Transform boss = PoolManager.Pools["Bosses"].Spawn(bosses[(gm.level - 1) % bosses.Count]);
            boss.position = new Vector2(0, spawnY);
            return;
        }
        Vector2 position = new Vector2(Random.Range(minX, maxX), spawnY);
        // One roll: a bomb 10% (one at a time), a DiamondEnemy 10%, a spike 10%, the closing
        // hazard 5% (one at a time), and an Enemy for the rest.
        float rand = Random.value;
        if (rand <= 0.1f && !bombOnScreen)
        {
            bombOnScreen = true;
            spawnFrom("Enemies", bomb, position).GetComponent<Bomb>().startMoving();
        }
        else if (rand <= 0.2f)
        {
            Transform newEnemy = spawnFrom("Enemies", diamondEnemy, position);
            newEnemy.GetComponent<DiamondEnemy>().startMoving();
            enemiesOnScreen.Add(newEnemy.gameObject);
        }
        else if (rand <= 0.3f)
        {
            fall(spawnFrom("Hazards", spike, position));
        }
        else if (rand <= 0.35f && !spikesOnScreen)
        {
            spikesOnScreen = true;
            fall(spawnFrom("Hazards", closingSprite, position));
        }
        else
        {
            Transform newEnemy = spawnFrom("Enemies", enemy, position);
            newEnemy.GetComponent<Enemy>().startMoving();
            enemiesOnScreen.Add(newEnemy.gameObject);
        }
    }

    Transform spawnFrom(string pool, GameObject prefab, Vector2 position)
    {
        Transform newOb = PoolManager.Pools[pool].Spawn(prefab);
        newOb.position = position;
        return newOb;
    }

    void fall(Transform hazard)
    {
        hazard.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -gm.getEnemyMovementSpeed());
    }
}
