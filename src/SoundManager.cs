/*
 * Holds the game's sound effect sources and plays one on request. Each method calls Play on its
 * assigned AudioSource, and enemy deaths pick one of several clips at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource pinkDiamondCollect;
    public AudioSource magnetPowerUp;
    public AudioSource bossShoot;
    public List<AudioSource> enemiesDieSFX;
    public AudioSource bossDie;
    public AudioSource diamondEnemyDie;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void playDiamondEnemyDie()
    {
        diamondEnemyDie.Play();
    }
    public void playBossDie()
    {
        bossDie.Play();
    }
    public void playBossShoot()
    {
        bossShoot.Play();
    }
    public void playMagnet()
    {
        magnetPowerUp.Play();
    }
    public void playPinkDiamond()
    {
        pinkDiamondCollect.Play();
    }
    public void playEnemyDie()
    {
        // Random.value lies in 0..1 and is split into bands of 0.1, one per list index. For
        // example, 0.25 fails the 0.1 and 0.2 tests and plays index 2. Values above 0.9 fall to
        // the last branch, which also plays index 8, so the list needs at least nine entries.
        float rand = Random.value;
        if(rand <= .1f)
        {
            enemiesDieSFX[0].Play();
        }
        else if(rand <= .2f)
        {
            enemiesDieSFX[1].Play();
        }
        else if(rand <= .3f)
        {
            enemiesDieSFX[2].Play();
        }
        else if(rand <= .4f)
        {
            enemiesDieSFX[3].Play();
        }
        else if (rand <= .5f)
        {
            enemiesDieSFX[4].Play();
        }
        else if (rand <= .6f)
        {
            enemiesDieSFX[5].Play();
        }
        else if (rand <= .7f)
        {
            enemiesDieSFX[6].Play();
        }
        else if (rand <= .8f)
        {
            enemiesDieSFX[7].Play();
        }
        else if (rand <= .9f)
        {
            enemiesDieSFX[8].Play();
        }
        else
        {
            enemiesDieSFX[8].Play();
        }
    }
}
