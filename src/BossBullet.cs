using UnityEngine;
using PathologicalGames;

public class BossBullet : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.transform.position.y <= -10)
        {
            PoolManager.Pools["Bullets"].Despawn(gameObject.transform);
        }
    }
}
