/*
 * xUnit tests that build the game's scene with Scenes.game, play it through Game.play, and drive
 * it either with scripted input through game.run (press, move, release, wait, click) or by
 * spawning pool objects straight into place. Each test gets a fresh start from the constructor,
 * which clears the engine and the in-memory preferences, seeds Random with 3, builds the scene and
 * plays one frame. The engine, PlayerPrefs, Random and PoolManager.Pools are static and shared, so
 * the assembly attribute runs the tests one at a time. Checks read public state of GameManager,
 * the enemy factory, the menus and the pools.
 */
using System.Linq;
using PathologicalGames;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game, on the scene that the start builds.</summary>
public class GameTests
{
    readonly Game game;
    GameManager gm => game.gm;
    ObjManager objManager => game.objManager;
    EnemyFactory factory => game.gm.enemyFactory;

    public GameTests()
    {
        Engine.Clear();
        // DeleteAll empties only the in-memory preferences (reading PlayerPrefs.txt first if
        // nothing was read yet) and leaves the file alone, so saved diamonds or tanks do not carry
        // into the test.
        PlayerPrefs.DeleteAll();
        // Seed 3 fixes the sequence behind Random.value, so anything drawn from Random repeats on
        // every run.
        Random.InitState(3);
        game = Scenes.game();
        Game.play(Game.FrameTime);
    }

    /// <summary>
    /// Takes an object from the named pool and sets its world position; the Vector2 becomes a
    /// Vector3 with z 0.
    /// </summary>
    static Transform spawn(string pool, GameObject prefab, float x, float y)
    {
        Transform t = PoolManager.Pools[pool].Spawn(prefab);
        t.position = new Vector2(x, y);
        return t;
    }

    /// <summary>Sends one in as the enemy factory does.</summary>
    Transform enemy(GameObject prefab, float x, float y)
    {
        Transform t = spawn("Enemies", prefab, x, y);
        t.gameObject.SendMessage("startMoving");
        // Bombs stay out of enemiesOnScreen, so a test that needs the factory to know of a bomb
        // sets bombOnScreen itself.
        if (!t.GetComponent<Bomb>()) factory.enemiesOnScreen.Add(t.gameObject);
        return t;
    }

    /// <summary>
    /// The bullet appears right on the target, so the hit does not depend on where the tank is or
    /// aims.
    /// </summary>
    void shootAt(Transform target) => spawn("Bullets", gm.player.bullet, target.position.x, target.position.y);

    static void until(System.Func<bool> done)
    {
        // Capped at 1000 frames, so a condition that never comes true ends the loop and leaves the
        // following asserts to fail instead of hanging the test.
        for (int i = 0; i < 1000 && !done(); i++) Game.play(Game.FrameTime);
    }

    /// <summary>A run started by a press on the tank, with the factory stopped so that nothing random comes.</summary>
    void startQuietRun()
    {
        // (0, -4) is where the tank stands, as the y check in TheTankFollowsTheDrag shows.
        game.run("press 0 -4");
        factory.stopSpawning();
    }

    [Fact]
    public void PressOnTheTankStartsARun()
    {
        game.run("press 0 -4");
        Assert.False(objManager.mainMenu.activeSelf);
        Assert.True(game.gameScene.activeSelf);
        Assert.True(gm.gameStarted && gm.player.startShooting);
        game.run("wait 1");
        Assert.NotEmpty(PoolManager.Pools["Bullets"].spawned);
    }

    [Fact]
    public void TheTankFollowsTheDrag()
    {
        startQuietRun();
        game.run("move 1.5 -4");
        game.run("move -1 -2");
        // The tank follows x only: after the move to (-1, -2) it is at x -1 (to three decimals)
        // but still at y -4.
        Assert.Equal(-1, gm.player.transform.position.x, 3);
        Assert.Equal(-4, gm.player.transform.position.y);
        // With the drag speed raised to 25, one second of waiting is enough for the tank to reach
        // x 1.
        gm.player.GetComponent<PlayerDrag>().velocity = 25;
        game.run("move 1 -4");
        game.run("wait 1");
        Assert.Equal(1, gm.player.transform.position.x, 3);
    }

    [Fact]
    public void EnemiesComeFromTheTopAtTheGameSpeedAndHealthAndLeaveAtTheBottom()
    {
        gm.enemyMovementSpeed = 2;
        game.run("press 0 -4");
        while (!factory.enemiesOnScreen.Any(e => e.GetComponent<Enemy>())) Game.play(Game.FrameTime);
        Enemy first = factory.enemiesOnScreen.First(e => e.GetComponent<Enemy>()).GetComponent<Enemy>();
        // 5.12 is the camera's orthographicSize with the camera at y 0, so the enemy starts above
        // the top edge of the screen.
        Assert.True(first.transform.position.y > 5.12f);
        Assert.Equal(-2, first.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(gm.currEnemyHealthMax, first.health);
        // Placed far below the bottom edge at -5.12; 0.1 s at speed 2 moves it about 0.2 lower
        // still before the check.
        first.transform.position = new Vector2(-2.5f, -9.99f);
        Game.play(0.1f);
        Assert.False(first.gameObject.activeSelf);
        Assert.DoesNotContain(first.gameObject, factory.enemiesOnScreen);
    }

    [Fact]
    public void TheTanksBulletsKillAnEnemyThatDropsOneThing()
    {
        startQuietRun();
        Transform e = enemy(factory.enemy, 0, 3);
        until(() => gm.kills == 1);
        Assert.True(e.GetComponent<Enemy>().healthBarFill.transform.localScale.x < 1);
        Assert.True(e.GetChild(2).GetComponent<ParticleSystem>().IsAlive(true));
        Assert.Contains(gm.sounds.enemiesDieSFX, s => s.isPlaying);
        // Spawned and despawned are both counted, since a drop may already be back in its pool;
        // the sum over both pools must be exactly 1.
        Assert.Equal(1, new[] { "Pickups", "Powerups" }.Sum(p => PoolManager.Pools[p].spawned.Count + PoolManager.Pools[p].despawned.Count));
        Game.play(2);
        Assert.False(e.gameObject.activeSelf);
    }

    [Fact]
    public void ADiamondEnemyThrowsOutUpToTenDrops()
    {
        Transform e = enemy(factory.diamondEnemy, 0, 3);
        for (int i = 0; i < 5; i++)
        {
            shootAt(e);
            Game.play(0.1f);
        }
        Assert.Equal(1, gm.kills);
        Assert.True(gm.sounds.diamondEnemyDie.isPlaying);
        int drops = PoolManager.Pools["Pickups"].spawned.Count + PoolManager.Pools["Pickups"].despawned.Count;
        Assert.InRange(drops, 1, 10);
    }

    [Fact]
    public void ABombShotDownKillsEveryEnemyOnScreen()
    {
        Transform left = enemy(factory.enemy, -2, 3), right = enemy(factory.diamondEnemy, 2, 3), bomb = enemy(factory.bomb, 0, 3);
        // The helper does not record a bomb, so the flag is set by hand, and the test then expects
        // the bomb's death to clear it.
        factory.bombOnScreen = true;
        for (int i = 0; i < 3; i++)
        {
            shootAt(bomb);
            Game.play(0.1f);
        }
        // Only the two enemies count as kills; the bomb does not.
        Assert.Equal(2, gm.kills);
        Assert.Empty(factory.enemiesOnScreen);
        Assert.False(factory.bombOnScreen);
        Assert.False(left.GetComponent<Enemy>().isAlive || right.GetComponent<DiamondEnemy>().isAlive);
    }

    [Fact]
    public void DiamondsAreCollectedAndTheMagnetPullsThem()
    {
        spawn("Pickups", objManager.pinkDiamond, 0, -3);
        spawn("Pickups", objManager.fiveDiamond, 0, -2);
        spawn("Pickups", objManager.tenDiamond, 0, -1);
        Game.play(1);
        // 16 = 1 + 5 + 10; the later pink diamond raising it to 17 shows that the pink one is
        // worth 1.
        Assert.Equal(16, gm.currDiamondsAvail);
        Assert.True(gm.sounds.pinkDiamondCollect.isPlaying);
        spawn("Powerups", objManager.magnet, 0, -3.5f);
        Game.play(0.5f);
        Assert.True(gm.player.hasMagnet && gm.sounds.magnetPowerUp.isPlaying);
        spawn("Pickups", objManager.pinkDiamond, 2, -3.5f);
        Game.play(1);
        Assert.Equal(17, gm.currDiamondsAvail);
    }

    [Fact]
    public void ABossComesAfterTheKillsAndItsDeathRaisesTheLevel()
    {
        // killsPerBoss is 0 only while the run starts, so the first boss is due at once; 5 is set
        // before any frame plays.
        factory.killsPerBoss = 0;
        game.run("press 0 -4");
        factory.killsPerBoss = 5;
        Game.play(2);
        YellowBoss boss = PoolManager.Pools["Bosses"].spawned.Single().GetComponent<YellowBoss>();
        Assert.Empty(PoolManager.Pools["Enemies"].spawned);
        Assert.InRange(boss.transform.position.y, 2.5f, 5.9f);
        boss.health = 3;
        until(() => gm.level == 2);
        Assert.Equal(2, gm.level);
        Assert.Equal(2, PlayerPrefs.GetInt("playerLevel"));
        Assert.True(gm.newLevel && gm.tanks.tanks[1].unlocked && gm.sounds.bossDie.isPlaying);
        Assert.Equal(5, gm.currEnemyHealthMax);
        Assert.Equal(30, PoolManager.Pools["Pickups"].spawned.Count + PoolManager.Pools["Pickups"].despawned.Count);
        Assert.DoesNotContain(PoolManager.Pools["Bullets"].spawned, b => b.GetComponent<BossBullet>());
        Game.play(5.1f);
        Assert.False(boss.gameObject.activeSelf);
        Assert.NotEmpty(PoolManager.Pools["Enemies"].spawned.Concat(PoolManager.Pools["Hazards"].spawned));
    }

    [Fact]
    public void TheFactorySendsNoSecondBombOrClosingHazardWhileOneIsOnScreen()
    {
        // 1000 kills per boss keeps any boss out of the 60 seconds, and seed 1 gives a different
        // random sequence from the constructor's 3.
        factory.killsPerBoss = 1000;
        Random.InitState(1);
        game.run("press 0 -4");
        gm.player.GetComponent<Collider2D>().enabled = false;
        // Both flags are set by hand with no bomb or closing hazard present, and the factory must
        // still hold both back for the whole minute.
        factory.bombOnScreen = factory.spikesOnScreen = true;
        Game.play(60);
        var names = new[] { "Enemies", "Hazards" }.SelectMany(p => PoolManager.Pools[p].spawned.Concat(PoolManager.Pools[p].despawned)).Select(t => t.name).ToList();
        Assert.Contains("Enemy(Clone)", names);
        Assert.DoesNotContain("Bomb(Clone)", names);
        Assert.DoesNotContain("Closing Sprite(Clone)", names);
    }

    [Fact]
    public void HazardsLeaveAtTheBottom()
    {
        // Spike at y -9.9 and closing sprite at -21.9; at velocity -2, 0.2 s moves each about 0.4
        // lower, to -10.3 and -22.3.
        Transform spike = spawn("Hazards", factory.spike, 2, -9.9f);
        Transform closing = spawn("Hazards", factory.closingSprite, 2, -21.9f);
        factory.spikesOnScreen = true;
        spike.GetComponent<Rigidbody2D>().velocity = closing.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -2);
        Game.play(0.2f);
        Assert.False(spike.gameObject.activeSelf || closing.gameObject.activeSelf || factory.spikesOnScreen);
    }

    [Fact]
    public void AHitOnTheTankEndsTheRunAndTheNextPressStartsAnother()
    {
        startQuietRun();
        gm.currDiamondsAvail = 7;
        // A spike half a unit below the tank at (0, -4) hits it within 0.1 s.
        spawn("Hazards", factory.spike, 0, -4.5f);
        Game.play(0.1f);
        Assert.False(gm.player.startShooting);
        Assert.True(objManager.mainMenu.activeSelf && !game.gameScene.activeSelf);
        Assert.True(Camera.main.GetComponent<CameraShake>().shakeDuration > 0);
        Assert.Equal(7, PlayerPrefs.GetInt("diamonds"));
        game.run("release");
        // A press at (2, 0), away from the tank, still starts the next run.
        game.run("press 2 0");
        Assert.True(gm.player.startShooting && game.gameScene.activeSelf && !objManager.mainMenu.activeSelf);
    }

    [Fact]
    public void TheCameraFitsTheScreenAndShakesForHalfASecond()
    {
        // With the stub's screen 1280 pixels high, this gives 2 × 5.12 / 1280 = 0.008 world units
        // per pixel.
        Assert.Equal(5.12f, Camera.main.orthographicSize, 3);
        Camera.main.GetComponent<CameraShake>().shake();
        Game.play(0.2f);
        // Vector3 == compares exactly here, so any offset from the rest position (0, 0, -10)
        // counts as shaking.
        Assert.False(Camera.main.transform.position == new Vector3(0, 0, -10));
        Game.play(0.4f);
        Assert.True(Camera.main.transform.position == new Vector3(0, 0, -10));
    }

    [Fact]
    public void UnlocksPurchasesAndTheTankInUseComeBackAfterARestart()
    {
        gm.tanks.checkTanksToUnlock(3);
        PlayerPrefs.SetInt("tank_purchased3", 1);
        PlayerPrefs.SetInt("tankInUse", 3);
        // The preferences are not cleared here, so the rebuilt game reads what was stored just
        // above.
        Engine.Clear();
        Game again = Scenes.game();
        Game.play(Game.FrameTime);
        Tanks tanks = again.gm.tanks;
        Assert.True(tanks.tanks[1].unlocked && tanks.tanks[2].unlocked && !tanks.tanks[3].unlocked);
        Assert.True(tanks.tanks[2].purchased && !tanks.tanks[1].purchased);
        // Tank number 3 in the preferences is index 2 in the tank list: tankInUse 3 gives currTank
        // 2, and tank_purchased3 marks tanks[2].
        Assert.Equal(2, again.gm.player.currTank);
        Assert.Equal(3, again.gm.player.bulletDamage);
        Assert.Same(tanks.tanks[2].sprite, again.gm.player.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void TheUpgradeMenuBrowsesBuysAndUsesTanks()
    {
        gm.tanks.checkTanksToUnlock(2);
        game.run("click upgrade");
        game.run("click prev");
        Assert.Equal(0, game.menu.currTank);
        game.run("click next");
        Assert.True(game.menu.purchaseText.activeSelf);
        gm.currDiamondsAvail = 99;
        // 99 diamonds are too few, and 130 buys the tank and leaves 30 saved, so the price is 100.
        game.run("click button");
        Assert.False(gm.tanks.tanks[1].purchased);
        gm.currDiamondsAvail = 130;
        game.run("click button");
        Assert.Equal(30, PlayerPrefs.GetInt("diamonds"));
        Assert.True(game.menu.useTankText.activeSelf && gm.tanks.tanks[1].purchased);
        game.run("click next");
        game.run("click next");
        game.run("click next");
        Assert.Equal(3, game.menu.currTank);
        Assert.True(game.menu.locked.activeSelf);
        game.run("click prev");
        game.run("click prev");
        game.run("click button");
        Assert.Equal(2, gm.player.bulletDamage);
        Assert.Equal(2, PlayerPrefs.GetInt("tankInUse"));
        Assert.True(objManager.mainMenu.activeSelf && !game.menu.gameObject.activeSelf);
        // After a save, clearing the list and a reload, the added tank 2 comes back after the tank
        // 1 that was already there.
        game.menu.playerTanks.Items.Add(new UserTank { nameID = 2 });
        game.menu.savePlayerData();
        game.menu.playerTanks = null;
        game.menu.loadPlayerData();
        Assert.Equal(new[] { 1, 2 }, game.menu.playerTanks.Items.Select(t => t.nameID));
    }

    [Fact]
    public void LabelsShowTheLanguageTablesText()
    {
        string text = GameObject.Find("Drag To Start").GetComponent<Text>().text;
        Assert.Equal(LanguageManager.Instance.GetTextValue("dragToStart"), text);
        Assert.Contains("\"" + text + "\"", game.state());
    }

    [Fact]
    public void PointsGoBackToTheirPoolTwoSecondsAfterRemoveText()
    {
        spawn("Pickups", objManager.fiveDiamond, 0, -3);
        Game.play(0.4f);
        PointsText points = PoolManager.Pools["Bullets"].spawned.Single().GetComponent<PointsText>();
        Assert.Equal("+5", points.GetComponent<TMPro.TextMeshPro>().text);
        // The points text is still shown 1.9 s after the diamond was placed and is gone by 2.4 s.
        Game.play(1.5f);
        Assert.True(points.gameObject.activeSelf);
        Game.play(0.5f);
        Assert.False(points.gameObject.activeSelf);
    }

    [Fact]
    public void EnemiesBackFromThePoolDieToBulletsAgain()
    {
        GameObject[] prefabs = { factory.enemy, factory.diamondEnemy, factory.bomb };
        // x runs from -1 to 1, picking the prefab at x + 1 and placing it at 2x, that is at -2, 0
        // and 2.
        for (int x = -1; x <= 1; x++)
        {
            GameObject prefab = prefabs[x + 1];
            Transform e = enemy(prefab, 2 * x, 3);
            for (int life = 1; life <= 2; life++)
            {
                for (int i = 0; i < 5 && e.GetComponent<SpriteRenderer>().enabled; i++)
                {
                    shootAt(e);
                    Game.play(0.1f);
                }
                Assert.False(e.GetComponent<SpriteRenderer>().enabled);
                if (prefab == factory.enemy) Assert.Equal(life, gm.kills);
                Game.play(2.1f);
                // 2.1 s after the kill, a new spawn of the same prefab hands back the very same
                // pooled object.
                Assert.Same(e, enemy(prefab, 2 * x, 3));
            }
        }
    }

    [Fact]
    public void APurpleBossFiresTenShotsAVolleyAndVolleysGoOn()
    {
        PurpleTriangleBoss boss = spawn("Bosses", factory.bosses[1], 0, 6).GetComponent<PurpleTriangleBoss>();
        // 14 s brings the first volley of 10 shots, and 9 s more brings a second, for 20.
        Game.play(14);
        Assert.Equal(10, boss.bulletsOnScreen.Count);
        Game.play(9);
        Assert.Equal(20, boss.bulletsOnScreen.Count);
    }

    [Fact]
    public void BossesBackFromThePoolAttackAgain()
    {
        Transform yellow = spawn("Bosses", factory.bosses[0], 0, 6);
        for (int i = 0; i < 5; i++)
        {
            // With health 1 a single bullet kills it; 5.1 s later the next spawn returns the same
            // object.
            yellow.GetComponent<YellowBoss>().health = 1;
            shootAt(yellow);
            Game.play(5.1f);
            Assert.Same(yellow, spawn("Bosses", factory.bosses[0], 0, 6));
        }
        Game.play(5);
        Assert.NotEmpty(yellow.GetComponent<YellowBoss>().bulletsOnScreen);

        Transform pacman = spawn("Bosses", factory.bosses[3], 0, 6);
        Game.play(3);
        Assert.False(pacman.GetComponent<PacmanBoss>().movedBack);
        pacman.GetComponent<PacmanBoss>().health = 1;
        shootAt(pacman);
        Game.play(5.5f);
        Assert.Same(pacman, spawn("Bosses", factory.bosses[3], 0, 6));
        Game.play(3);
        Assert.True(pacman.position.y < 0);
    }
}
