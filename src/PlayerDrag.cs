/*
 * Moves the player sideways by dragging the pointer, and starts a round on the first press. A
 * press sets the drag flag and records the pointer and player positions. A release clears them.
 * Each frame while the flag is set, the player's Rigidbody2D is eased toward the pointer's
 * converted x. A press that arrives while the player is not yet shooting also starts the game,
 * hides the main menu and shows the game scene. OnMouseDown does the same when the game manager
 * has not started, and it is the only place screenPoint is set.
 */
using UnityEngine;
public class PlayerDrag : MonoBehaviour
{
    public MainMenu mainMenu;
    public GameObject gameScene;
    private Vector3 screenPoint;
    private Vector3 offset;
    ObjManager objManager;
    bool dragging;
    Vector3 mouseStartPos;
    Vector3 mousePos;
    Vector3 move;
    Vector3 lastMousePos;
    Vector3 playerStartPos;
    float lastX;
    bool left;
    bool right;

    public float velocity;
    public GameObject dragToStartText;
    // Start is called before the first frame update
    void Start()
    {
        objManager = GameObject.Find("Object Manager").GetComponent<ObjManager>();
        mainMenu = objManager.mainMenu.GetComponent<MainMenu>();

    }

    // Update is called once per frame
    void Update()
    {
        // Only reacts once the game manager reports the round as started; before that, presses on
        // the player's collider go through OnMouseDown instead.
        if (Input.GetMouseButtonDown(0) && objManager.gm.gameStarted)
        {
            if (!gameObject.GetComponent<Player>().startShooting)
            {
                gameObject.GetComponent<Player>().startShooting = true;
                objManager.gm.startGame();

                mainMenu.removeMenu();
                gameScene.SetActive(true);
            }
            // this is the first touch
            dragging = true;

            // The screen y is pinned to -2.67 and z to 0, so only horizontal pointer movement
            // changes this point; Update compares against it to tell whether the pointer has moved
            // since the press.
            mouseStartPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, -2.67f, 0));
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
            playerStartPos = gameObject.transform.position;
            
        }
        else if (Input.GetMouseButtonUp(0) && objManager.gm.gameStarted)
        {
            dragging = false;
            playerStartPos = gameObject.transform.position;
            mousePos = Vector3.zero;
            offset = Vector3.zero;
            mouseStartPos = Vector3.zero;
            
        }

       

        if (dragging)
        {
             mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, -2.67f, 0));
            // Skips moving while the pointer converts to exactly the point recorded at the press.
            if (mouseStartPos != mousePos)
            {
                Vector3 pos = new Vector3(Input.mousePosition.x, -2.67f, screenPoint.z);
                Vector3 position = Camera.main.ScreenToWorldPoint(pos) + offset;
                // Lerp eases rather than snaps: with velocity 10 and a fixed step of 0.02 the
                // factor is 0.2, so each frame covers a fifth of the remaining gap. Lerp clamps
                // the factor at 1.
                GetComponent<Rigidbody2D>().MovePosition(Vector3.Lerp(transform.position, position, velocity * Time.fixedDeltaTime));
              
            }
        }
    }

    private void OnMouseDown()
    {
        if (!objManager.gm.gameStarted)
        {
            gameObject.GetComponent<Player>().startShooting = true;
            objManager.gm.startGame();
            objManager.gm.gameStarted = true;

            mainMenu.removeMenu();
            gameScene.SetActive(true);
            // screenPoint keeps the player's depth in screen space, which the offset and drag
            // conversions use as z.
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        }
    }
    
}
