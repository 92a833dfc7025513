using UnityEngine;

public class PlayerBullet : MonoBehaviour
{
    public bool isAlive = true;

    void Start()
    {
    }

    void Update()
    {
        // Each frame, a bullet at height 10 or above is returned to the pool.
        if (gameObject.transform.position.y >= 10f)
        {
            // Despawning hands the object back to the "Bullets" pool instead of destroying it.
            PathologicalGames.PoolManager.Pools["Bullets"].Despawn(gameObject.transform);
        }
    }
}
