using System.Collections.Generic;
using PathologicalGames;
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes as Unity would load them: every object inactive while its components and
/// inspector values are set, then the active ones switched on in order. Prefabs stay inactive.
/// </summary>
public static class Scenes
{
    static readonly List<GameObject> toActivate = new List<GameObject>();

    static GameObject obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        go.transform.SetParent(parent?.transform);
        if (active) toActivate.Add(go);
        return go;
    }

    static void load()
    {
        foreach (GameObject go in toActivate) go.SetActive(true);
        toActivate.Clear();
    }

    /// <summary>Sets inspector values by field name.</summary>
    static void inspect(object component, params (string field, object value)[] values)
    {
        foreach (var (field, value) in values) component.GetType().GetField(field)?.SetValue(component, value);
    }

    static ParticleSystem particles(GameObject parent, string name) => obj(name, parent).AddComponent<ParticleSystem>();

    static GameObject healthBar(GameObject parent) => obj("Fill", obj("Health Bar", parent));

    static GameObject body<C>(string name, string tag, float radius, float gravity) where C : Collider2D, new()
    {
        GameObject go = obj(name, null, false, tag);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        go.AddComponent<C>().radius = radius;
        go.AddComponent<Rigidbody2D>().gravityScale = gravity;
        return go;
    }

    static GameObject boss<C, B>(string name, GameObject bullet, string speedField, float speed) where C : Collider2D, new() where B : MonoBehaviour, new()
    {
        GameObject go = body<C>(name, "Enemy", 1, 0);
        inspect(go.AddComponent<B>(), ("healthBarFill", healthBar(go)), ("health", 20f), ("maxHealth", 20f), ("bullet", bullet),
            (speedField, speed), ("bulletSpeed", 3f), ("deathPs", particles(go, "Death")), ("hitPs", particles(go, "Hit")),
            ("bulletsOnScreen", new List<GameObject>()));
        return go;
    }

    static GameObject label(string name, GameObject parent, string key, bool active)
    {
        GameObject go = obj(name, parent, active);
        go.AddComponent<Text>();
        go.AddComponent<LocalizedText>().localizedKey = key;
        return go;
    }

    static Tank tank(int nameID, float damage, int level, int cost, string description) => new Tank
    {
        nameID = nameID, sprite = new Sprite { name = "Tank " + nameID }, damage = damage, levelAvailAt = level,
        unlocked = nameID == 1, purchased = nameID == 1, purchaseCost = cost, description = description,
    };

    /// <summary>The game scene: managers, pools, prefabs, the tank, the menus and the camera.</summary>
    public static Game game()
    {
        GameObject camera = obj("Main Camera", null, true, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();

        SoundManager sounds = obj("Sound Manager").AddComponent<SoundManager>();
        AudioSource sound(string name) => obj(name, sounds.gameObject).AddComponent<AudioSource>();
        sounds.pinkDiamondCollect = sound("Diamond Collect");
        sounds.magnetPowerUp = sound("Magnet Power Up");
        sounds.bossShoot = sound("Boss Shoot");
        sounds.bossDie = sound("Boss Die");
        sounds.diamondEnemyDie = sound("Diamond Enemy Die");
        sounds.enemiesDieSFX = new List<AudioSource>();
        for (int i = 0; i < 9; i++) sounds.enemiesDieSFX.Add(sound("Enemy Die " + i));

        foreach (string pool in new[] { "Bullets", "Enemies", "Bosses", "Pickups", "Powerups", "Hazards" })
            obj(pool).AddComponent<SpawnPool>().poolName = pool;

        GameObject enemy = body<PolygonCollider2D>("Enemy", "Enemy", 0.4f, 0);
        Enemy enemyScript = enemy.AddComponent<Enemy>();
        enemyScript.healthBarFill = healthBar(enemy);
        enemyScript.healthBar = enemyScript.healthBarFill.transform.parent.gameObject;
        obj("Shadow", enemy);
        particles(enemy, "Death");

        GameObject diamondEnemy = body<PolygonCollider2D>("Diamond Enemy", "PinkDiamond", 0.4f, 0);
        DiamondEnemy diamondEnemyScript = diamondEnemy.AddComponent<DiamondEnemy>();
        diamondEnemyScript.healthBarFill = healthBar(diamondEnemy);
        particles(diamondEnemy, "Death");
        diamondEnemyScript.maxHealth = 5;

        GameObject bomb = body<PolygonCollider2D>("Bomb", "Enemy", 0.4f, 0);
        Bomb bombScript = bomb.AddComponent<Bomb>();
        bombScript.healthBarFill = healthBar(bomb);
        particles(bomb, "Explosion");
        bombScript.litParticles = particles(bomb, "Fuse");
        bombScript.maxHealth = 3;

        GameObject spike = body<PolygonCollider2D>("Spike", "Enemy", 0.3f, 0);
        spike.AddComponent<Spike>();
        GameObject closing = body<PolygonCollider2D>("Closing Sprite", "Enemy", 1, 0);
        closing.AddComponent<ClosingSprite>();

        GameObject bossBullet = body<PolygonCollider2D>("Boss Bullet", "Enemy", 0.15f, 0);
        bossBullet.AddComponent<BossBullet>();
        var bosses = new List<GameObject>
        {
            boss<BoxCollider2D, YellowBoss>("Yellow Boss", bossBullet, "shootingSpeed", 4),
            boss<PolygonCollider2D, PurpleTriangleBoss>("Purple Triangle Boss", bossBullet, "shootingSpeed", 3),
            boss<BoxCollider2D, BossTwo>("Boss Two", bossBullet, "shootingSpeed", 2),
            boss<BoxCollider2D, PacmanBoss>("Pacman Boss", bossBullet, "attackSpeed", 6),
        };

        GameObject diamond(string name, bool five, bool ten)
        {
            GameObject go = body<PolygonCollider2D>(name, "Diamond", 0.25f, 1);
            inspect(go.AddComponent<Diamond>(), ("ps", particles(go, "Sparkle")), ("fiveDiamond", five), ("tenDiamond", ten));
            return go;
        }

        GameObject bullet = body<PolygonCollider2D>("Player Bullet", "PlayerBullet", 0.1f, 0);
        bullet.AddComponent<PlayerBullet>();
        GameObject pointsText = obj("Points Text", null, false);
        pointsText.AddComponent<TextMeshPro>();
        pointsText.AddComponent<PointsText>();

        GameObject mainMenu = obj("Main Menu");
        mainMenu.AddComponent<MainMenu>();
        GameObject dragToStart = label("Drag To Start", mainMenu, "dragToStart", true);
        GameObject gameScene = obj("Game Scene", null, false);

        GameObject tankObject = obj("Tank", null, true, "Player");
        tankObject.transform.position = new Vector3(0, -4, 0);
        SpriteRenderer tankSprite = tankObject.AddComponent<SpriteRenderer>();
        tankObject.AddComponent<PolygonCollider2D>();
        Rigidbody2D tankBody = tankObject.AddComponent<Rigidbody2D>();
        tankBody.gravityScale = 0;
        tankBody.constraints = RigidbodyConstraints2D.FreezePositionY;
        Player player = tankObject.AddComponent<Player>();
        inspect(player, ("bullet", bullet), ("pointsText", pointsText), ("shootingSpeed", 0.25f), ("bulletSpeed", 10f));
        inspect(tankObject.AddComponent<PlayerDrag>(), ("velocity", 50f), ("gameScene", gameScene), ("dragToStartText", dragToStart));

        GameObject objects = obj("Object Manager");
        ObjManager objManager = objects.AddComponent<ObjManager>();
        objects.AddComponent<PrefabManager>();
        Tanks tanks = obj("Tanks").AddComponent<Tanks>();
        tanks.tanks = new List<Tank>
        {
            tank(1, 1, 1, 0, "The first tank"), tank(2, 2, 2, 100, "Twin barrels"),
            tank(3, 3, 3, 250, "Heavy shells"), tank(4, 5, 5, 600, "The last tank"),
        };
        tanks.notification = label("Notification", mainMenu, "newTank", false);
        tanks.objManager = objManager;

        GameObject upgrade = obj("Upgrade Menu", null, false);
        UpgradeMenu menu = upgrade.AddComponent<UpgradeMenu>();
        TextMeshProUGUI text(string name) => obj(name, upgrade).AddComponent<TextMeshProUGUI>();
        menu.playerTanks = new ListOfTanks { Items = new List<UserTank> { new UserTank { nameID = 1 } } };
        menu.tanks = tanks;
        menu.objManager = objManager;
        menu.tankIcon = obj("Tank Icon", upgrade).AddComponent<SpriteRenderer>();
        menu.tankIcon.sprite = tanks.tanks[0].sprite;
        menu.locked = label("Locked", upgrade, "locked", false);
        menu.purchaseText = label("Purchase", upgrade, "purchase", false);
        menu.useTankText = label("Use", upgrade, "use", true);
        menu.description = text("Description");
        menu.description.SetText(tanks.tanks[0].description);
        menu.levelUnlockedAt = text("Level Unlocked At");
        menu.levelUnlockedAt.SetText("1");
        menu.playerSprite = tankSprite;

        EnemyFactory factory = obj("Enemy Factory").AddComponent<EnemyFactory>();
        inspect(factory, ("enemiesOnScreen", new List<GameObject>()), ("enemy", enemy), ("diamondEnemy", diamondEnemy), ("bomb", bomb),
            ("spike", spike), ("closingSprite", closing), ("bosses", bosses), ("spawnInterval", 1.5f), ("killsPerBoss", 10),
            ("minX", -2.4f), ("maxX", 2.4f), ("spawnY", 6f));

        GameManager gm = obj("Game Manager").AddComponent<GameManager>();
        inspect(gm, ("player", player), ("enemyFactory", factory), ("sounds", sounds), ("tanks", tanks),
            ("currEnemyHealthMax", 3f), ("enemyHealthIncrease", 2f), ("enemyMovementSpeed", 1.5f), ("enemySpeedIncrease", 0.25f));
        inspect(objManager, ("gm", gm), ("mainMenu", mainMenu), ("pinkDiamond", diamond("Pink Diamond", false, false)),
            ("fiveDiamond", diamond("Five Diamond", true, false)), ("tenDiamond", diamond("Ten Diamond", false, true)),
            ("magnet", body<PolygonCollider2D>("Magnet", "Magnet", 0.3f, 1)), ("pow", body<PolygonCollider2D>("Pow", "Pow", 0.3f, 1)));
        load();
        return new Game { gm = gm, objManager = objManager, menu = menu, gameScene = gameScene };
    }

    /// <summary>The pool demos but DeleteAndCreateInSameFrame: particles and sounds from their pools.</summary>
    public static void poolDemos()
    {
        ParticleSystem particlePrefab(string name)
        {
            ParticleSystem ps = obj(name, null, false).AddComponent<ParticleSystem>();
            ps.duration = 1;
            return ps;
        }
        obj("Particles").AddComponent<SpawnPool>().poolName = "Particles";
        ParticleSystem sparks = particlePrefab("Sparks");
        sparks.gameObject.AddComponent<OnSpawnedExample>();
        inspect(obj("Particle Wait Test").AddComponent<ParticleWaitTest>(), ("particlesPoolName", "Particles"), ("particleSystemPrefab", sparks));
        inspect(obj("Particle Spawner").AddComponent<ReallySimpleParticleSpawner>(), ("poolName", "Particles"), ("prefab", particlePrefab("Smoke")));

        GameObject audio = obj("Audio");
        audio.AddComponent<SpawnPool>().poolName = "Audio";
        inspect(audio.AddComponent<ReallySimpleAudioSpawner>(), ("prefab", obj("Blip", null, false).AddComponent<AudioSource>()),
            ("musicPrefab", obj("Music", null, false).AddComponent<AudioSource>()));
        load();
    }

    /// <summary>DeleteAndCreateInSameFrame, in a scene of its own since it destroys every pool.</summary>
    public static void poolMakerDemo()
    {
        obj("On Created").AddComponent<OnCreatedDelegateExample>();
        GameObject poolPrefab = obj("Shapes Pool", null, false);
        poolPrefab.AddComponent<SpawnPool>().poolName = "Shapes";
        obj("Pool Maker").AddComponent<DeleteAndCreateInSameFrame>().poolPrefab = poolPrefab.GetComponent<SpawnPool>();
        load();
    }
}
