using UnityEngine;

/// <summary>
/// Holds the scene's shared references: the game manager, the main menu and the drop prefabs.
/// </summary>
public class ObjManager : MonoBehaviour
{
    public GameManager gm;
    public GameObject mainMenu;
    public GameObject pinkDiamond;
    public GameObject fiveDiamond;
    public GameObject tenDiamond;
    public GameObject magnet;
    public GameObject pow;
}
