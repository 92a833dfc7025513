using UnityEngine;

/// <summary>
/// Keeps the run's state (kills, diamonds, level, enemy health and speed), starts and ends runs,
/// and moves the level on when a boss dies.
/// </summary>
public class GameManager : MonoBehaviour
{
    public Player player;
    public EnemyFactory enemyFactory;
    public SoundManager sounds;
    public Tanks tanks;
    public int kills;
    public float currEnemyHealthMax;
    public float enemyHealthIncrease;
    public float enemyMovementSpeed;
    public float enemySpeedIncrease;
    public bool gameStarted;
    public bool newLevel;
    public int currDiamondsAvail;
    public int level;
    ObjManager objManager;

    void Start()
    {
        objManager = GameObject.Find("Object Manager").GetComponent<ObjManager>();
        currDiamondsAvail = PlayerPrefs.GetInt("diamonds", 0);
        level = PlayerPrefs.GetInt("playerLevel", 1);
        tanks.checkTanksPurchased();
        // The tank in use is saved by its nameID; the player keeps its index in the list.
        int tankInUse = PlayerPrefs.GetInt("tankInUse", tanks.tanks[0].nameID);
        for (int i = 0; i < tanks.tanks.Count; i++)
        {
            if (tanks.tanks[i].nameID == tankInUse)
            {
                player.currTank = i;
                player.bulletDamage = tanks.tanks[i].damage;
                player.GetComponent<SpriteRenderer>().sprite = tanks.tanks[i].sprite;
            }
        }
    }

    public void startGame()
    {
        kills = 0;
        newLevel = false;
        enemyFactory.startSpawning();
    }

    public float getEnemyMovementSpeed()
    {
        return enemyMovementSpeed;
    }

    public void bossDefeated()
    {
        sounds.playBossDie();
        level++;
        PlayerPrefs.SetInt("playerLevel", level);
        newLevel = true;
        tanks.checkTanksToUnlock(level);
        currEnemyHealthMax += enemyHealthIncrease;
        enemyMovementSpeed += enemySpeedIncrease;
        enemyFactory.backToEnemies();
    }

    /// <summary>
    /// Ends the run. gameStarted stays true, so the next press starts a run through PlayerDrag.Update.
    /// </summary>
    public void endGame()
    {
        player.startShooting = false;
        enemyFactory.stopSpawning();
        Camera.main.GetComponent<CameraShake>().shake();
        player.GetComponent<PlayerDrag>().gameScene.SetActive(false);
        objManager.mainMenu.GetComponent<MainMenu>().show();
        PlayerPrefs.SetInt("diamonds", currDiamondsAvail);
        PlayerPrefs.Save();
    }
}
