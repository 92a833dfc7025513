/*
 * Defines serializable tank data and a menu that browses it. UpgradeMenu steps currTank through
 * tanksAvail, which Start points at the same list Tanks owns, so flags changed there show here.
 * Each step shows the tank's sprite, description and unlock level, and turns on exactly one of the
 * locked, purchase or use panels. handleButton reads which panel is active to choose between
 * buying and equipping. Purchases and the equipped tank are stored in PlayerPrefs, and the player
 * tank list is saved and loaded there as JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
[System.Serializable]
public class Tank
{
    public int nameID;
    public Sprite sprite;
    public float damage;
    /// <summary>
    /// Player level at which checkTanksToUnlock unlocks this tank; it is also shown as text in the
    /// menu.
    /// </summary>
    public int levelAvailAt;
    public bool unlocked;
    public bool purchased;

    /// <summary>
    /// Price in diamonds, checked against and taken from the game manager's diamond count.
    /// </summary>
    public int purchaseCost;
    public string description;

    public List<TankFeature> enhancements;
}

[System.Serializable]
public class UserTank
{
    public int nameID;
}
[System.Serializable]
public class ListOfTanks
{
    public List<UserTank> Items;
}
[System.Serializable]
public class TankFeature
{
    public float coinMultiplier;
    public float bossDamageIncrease;
    public float chanceOfPowerUpIncrease;
}

public class UpgradeMenu : MonoBehaviour
{
    public ListOfTanks playerTanks;
    public List<Tank> tanksAvail;
    public Tanks tanks;
    public int currTank;
    public ObjManager objManager;
    public SpriteRenderer tankIcon;
    public GameObject locked;

    public GameObject purchaseText;
    public TextMeshProUGUI purchaseCost;
    public TextMeshProUGUI description;
    public TextMeshProUGUI levelUnlockedAt;
    public GameObject useTankText;
    public SpriteRenderer playerSprite;
    // Start is called before the first frame update
    void Start()
    {
        loadPlayerData();
        // Assigns the reference, not a copy, so purchases recorded here also update the Tanks
        // roster.
        tanksAvail = tanks.tanks;
    }
    public void prevTank()
    {
        // Already at the first tank; it stays put so the index never drops below 0.
        if(currTank == 0)
        {
            return;
        }
        currTank--;
        tankIcon.sprite = tanksAvail[currTank].sprite;
        description.SetText(tanksAvail[currTank].description);
        // A tank that is both unlocked and purchased shows the use panel, one that is only
        // unlocked offers purchase, and any other shows the lock.
        if (tanksAvail[currTank].unlocked && tanksAvail[currTank].purchased)
        {
            locked.SetActive(false);
            purchaseText.SetActive(false);
            useTankText.SetActive(true);
        }
        else if (tanksAvail[currTank].unlocked)
        {

            locked.SetActive(false);
            purchaseText.SetActive(true);
            useTankText.SetActive(false);
        }
        else
        {
            locked.SetActive(true);
            purchaseText.SetActive(false);
            useTankText.SetActive(false);
        }
        levelUnlockedAt.SetText("" + tanksAvail[currTank].levelAvailAt);
    }
    public void handleButton()
    {
        // The active panel stands in for the tank's state, so this depends on prevTank, nextTank
        // or purchaseTank having set the panels for currTank.
        if (useTankText.activeInHierarchy)
        {
            useTank();
        }else if(!locked.activeInHierarchy)
        {
            purchaseTank();
        }

    }
    void purchaseTank()
    {
        // If diamonds fall short, nothing changes. Otherwise, for example, 500 diamonds and a cost
        // of 300 leave 200, which is saved under "diamonds" together with the tank's purchase key.
        if(objManager.gm.currDiamondsAvail >= tanksAvail[currTank].purchaseCost)
        {
            objManager.gm.currDiamondsAvail -= tanksAvail[currTank].purchaseCost;
            PlayerPrefs.SetInt("diamonds", objManager.gm.currDiamondsAvail);
            PlayerPrefs.SetInt("tank_purchased" + tanksAvail[currTank].nameID, 1);
            PlayerPrefs.Save();
            tanksAvail[currTank].purchased = true;


            purchaseText.SetActive(false);
            useTankText.SetActive(true);
        }

    }
    public void useTank()
    {
        PlayerPrefs.SetInt("tankInUse", tanksAvail[currTank].nameID);
        PlayerPrefs.Save();
        playerSprite.sprite = tanksAvail[currTank].sprite;
        // Damage is read from the Tanks list, which after Start is the same list as tanksAvail.
        objManager.gm.player.bulletDamage = tanks.tanks[currTank].damage;
        gameObject.SetActive(false);
        objManager.mainMenu.SetActive(true);
        objManager.mainMenu.GetComponent<MainMenu>().show();
        // The player stores the roster index, not the nameID that was saved above.
        objManager.gm.player.currTank = currTank;
    }
    public void nextTank()
    {
        // Stops at the last index so currTank stays within the list.
        if(currTank >= tanksAvail.Count - 1)
        {
            return;
        }
        currTank++;
        tankIcon.sprite = tanksAvail[currTank].sprite;
        description.SetText(tanksAvail[currTank].description);
        if (tanksAvail[currTank].unlocked && tanksAvail[currTank].purchased)
        {
            locked.SetActive(false);
            purchaseText.SetActive(false);
            useTankText.SetActive(true);
        }
        else if (tanksAvail[currTank].unlocked)
        {

            locked.SetActive(false);
            purchaseText.SetActive(true);
            useTankText.SetActive(false);
        }
        else
        {
            locked.SetActive(true);
            purchaseText.SetActive(false);
            useTankText.SetActive(false);
        }

        levelUnlockedAt.SetText("" + tanksAvail[currTank].levelAvailAt);
    }
    // Update is called once per frame
    void Update()
    {
        
    }


    public void savePlayerData()
    {
        string json = JsonUtility.ToJson(playerTanks);
        
        PlayerPrefs.SetString("playerData", json);
    }
    public void loadPlayerData()
    {
        // The string "null" marks a missing key, in which case the inspector value of playerTanks
        // is kept.
        string playerList = PlayerPrefs.GetString("playerData", "null");
        if(playerList != "null")
        {
            playerTanks = JsonUtility.FromJson<ListOfTanks>(playerList);
            if (playerTanks.Items.Count > 1)
            {
                print(playerTanks.Items[1].nameID);
            }
        }
        // A list with a single entry has that entry's nameID set to 1.
        if (playerTanks.Items.Count == 1)
        {
            playerTanks.Items[0].nameID = 1;
        }

    }
}
