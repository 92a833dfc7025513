using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public void removeMenu()
    {
        gameObject.SetActive(false);
    }

    public void show()
    {
        gameObject.SetActive(true);
    }
}
