using UnityEngine;

public class Spike : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Goes back to the "Hazards" pool once it falls to y -10 or lower.
        if(gameObject.transform.position.y <= -10)
        {
            PathologicalGames.PoolManager.Pools["Hazards"].Despawn(gameObject.transform);
        }
        // Turns -7 degrees about z each frame, so the spin speed follows the frame rate.
        transform.Rotate(Vector3.forward * -7);
    }
}
