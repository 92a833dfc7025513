/*
 * Keeps the tank roster's unlocked and purchased flags in step with PlayerPrefs. Start loads the
 * unlock flags, checkTanksToUnlock saves new unlocks for a given level, and checkTanksPurchased
 * loads the purchase flags. All of them are keyed by each tank's nameID.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tanks : MonoBehaviour
{
    public List<Tank> tanks;
    public GameObject notification;
    public ObjManager objManager;
    // Start is called before the first frame update
    void Start()
    {
        int playerLvl = PlayerPrefs.GetInt("playerLevel", 1);

        // Starts at 1, so the first tank keeps its unlocked value from the inspector.
        for(int i = 1; i < tanks.Count; i++)
        {
            if(PlayerPrefs.GetInt("tank_" + tanks[i].nameID, 0) == 1)
            {
                tanks[i].unlocked = true;
            }
            else
            {
                tanks[i].unlocked = false;
            }
              
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void checkTanksToUnlock(int lvl)
    {
        for(int i = 0; i < tanks.Count; i++)
        {
            // Every tank at or below the level is rewritten, so repeat calls simply save the same
            // flag again. The notification is shown only when the game manager marks a new level.
            if (tanks[i].levelAvailAt <= lvl)
            {
                PlayerPrefs.SetInt("tank_" + tanks[i].nameID, 1);
                PlayerPrefs.Save();
                tanks[i].unlocked = true;

                if (objManager.gm.newLevel)
                {
                    notification.SetActive(true);
                }
                
            }
        }
    }
    
    public void checkTanksPurchased()
    {
        // Again skips index 0, leaving the first tank's purchased flag as set in the inspector.
        for(int i = 1; i < tanks.Count; i++)
        {
            if (PlayerPrefs.GetInt("tank_purchased" + tanks[i].nameID, 0) == 1)
            {
                tanks[i].purchased = true;
          
            }
            else
            {
                tanks[i].purchased = false;
            }
        }
    }


}
