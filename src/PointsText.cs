using UnityEngine;

public class PointsText : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Puts this text back in the "Bullets" pool after a 2-second delay instead of destroying it.
    /// </summary>
    public void removeText()
    {
        PathologicalGames.PoolManager.Pools["Bullets"].Despawn(gameObject.transform, 2.0f);
    }
}
