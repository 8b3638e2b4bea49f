// The four scenes, built in code in place of Unity's scene files, with blank placeholder sprites
// and silent clips of set lengths. World units: a tile is 0.16 in the level and the overworld,
// the fight is laid out in 640 by 480 screen units.
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("GB Scene", Level);
        Engine.Register("Overworld", Overworld);
        Engine.Register("TurnBasedFight", Fight);
    }

    static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.SetParent(parent);
        obj.transform.position = new Vector3(x, y, 0f);
        return obj;
    }

    static GameObject Asset(string name, float width, float height)
    {
        GameObject obj = Make(name, 0f, 0f);
        Sprite(obj, width, height);
        return Engine.Asset(obj);
    }

    static SpriteRenderer Sprite(GameObject obj, float width, float height)
    {
        SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(obj.name, width, height);
        return renderer;
    }

    static BoxCollider2D Box(GameObject obj, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Player(string name, float x, Transform parent)
    {
        GameObject player = Make(name, x, 0f, parent, "Player");
        Sprite(player, 0.16f, 0.16f);
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.08f, 0.08f);
        return player;
    }

    static Camera MainCamera(float x, float y, float size, float aspect, Transform parent = null)
    {
        GameObject obj = Make("Main Camera", x, y, parent, "MainCamera");
        obj.transform.position = new Vector3(x, y, -10f);
        Camera camera = obj.AddComponent<Camera>();
        camera.orthographicSize = size;
        camera.aspect = aspect;
        return camera;
    }

    static AudioSource Source(GameObject obj, AudioClip clip = null, bool loop = false)
    {
        AudioSource source = obj.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        return source;
    }

    static void MainMenu()
    {
        Transform canvas = Make("Canvas", 0f, 0f).transform;
        Make("Main", 0f, 0f, canvas).AddComponent<MenuScript>();
        Make("Controls", 0f, 0f, canvas).AddComponent<ControlsMenuScript>().gameObject.SetActive(false);
    }

    static void Level()
    {
        Camera camera = MainCamera(0f, 0f, 0.72f, 10f / 9f);
        CamController camController = camera.gameObject.AddComponent<CamController>();
        AudioController audio = camera.gameObject.AddComponent<AudioController>();
        Source(camera.gameObject);
        Source(camera.gameObject, null, true);
        Source(camera.gameObject, new AudioClip("footsteps", 0.3f));
        audio.musicSound = new AudioClip("music", 30f);
        audio.sounds = new[]
        {
            new AudioController.audioDict { name = "bush", clip = new AudioClip("bush", 0.3f) },
            new AudioController.audioDict { name = "monster", clip = new AudioClip("monster", 0.4f) }
        };

        GameObject player = Player("Player", -0.4f, null);
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.maxSpeed = 0.6f;
        controller.smoothSpeed = 1f;
        controller.health = 3f;
        controller.invincibleTime = 0.1f;
        controller.deadSprite = new Sprite("dead", 0.16f, 0.16f);
        controller.crySprite = new Sprite("cry", 0.16f, 0.16f);
        controller.achievementSprite = new Sprite("achievement", 0.16f, 0.16f);
        camController.Player = player;
        audio.player = player;

        MainScript main = Make("GameController", 0f, 0f).AddComponent<MainScript>();
        main.cam = camera.gameObject;
        main.player = player;
        main.items = new[] { Asset("Sword", 0.08f, 0.16f) };
        main.star = Asset("Star", 0.16f, 0.16f);

        // Each chest lies where the walking that the one before unlocked can reach it.
        float[,] chests = { { 0f, 0f }, { -0.6f, 0f }, { -0.6f, 0.5f }, { 1.3f, 0.5f }, { 2f, 0.5f }, { 3f, 0.5f }, { 3f, 0f } };
        for (int i = 0; i < chests.GetLength(0); i++)
        {
            GameObject chest = Make(i < 6 ? "Chest " + (i + 1) : "Star Chest", chests[i, 0], chests[i, 1], null, "Chest");
            Sprite(chest, 0.16f, 0.16f);
            Box(chest, 0.14f, 0.14f);
            ChestController chestController = chest.AddComponent<ChestController>();
            chestController.chestSound = new AudioClip("chest", 0.5f);
            chestController.isStar = i == 6;
        }

        // Two columns of bushes across the top row, between the 5th and the 6th chest.
        GameObject bushes = Make("Bushes", 0f, 0f);
        Tilemap tilemap = bushes.AddComponent<Tilemap>();
        tilemap.cellSize = new Vector3(0.16f, 0.16f, 0f);
        TileBase bush = new TileBase { name = "bush" };
        for (int x = 15; x <= 16; x++)
        {
            for (int y = 2; y <= 3; y++)
            {
                tilemap.SetTile(new Vector3Int(x, y, 0), bush);
            }
        }
        Box(bushes, 0.32f, 0.32f).offset = new Vector2(2.56f, 0.48f);

        GameObject save = Make("SavePoint", 3.4f, -0.3f);
        Sprite(save, 0.16f, 0.16f);
        Box(save, 0.16f, 0.16f, true);
        save.AddComponent<SaveScript>();
        save.SetActive(false);

        GameObject monsters = Make("Monsters", 0f, 0f);
        monsters.AddComponent<monsterCount>().save = save;
        for (int i = 0; i < 2; i++)
        {
            GameObject monster = Make("RedMonster " + (i + 1), 2.2f + 0.5f * i, -0.3f, monsters.transform, "Enemy");
            Sprite(monster, 0.16f, 0.16f);
            Box(monster, 0.1f, 0.1f, true);
            monster.AddComponent<Animator>();
            RedMonster red = monster.AddComponent<RedMonster>();
            red.damage = 1f;
            red.horizontal = 0.04f;
            red.vertical = 0.04f;
            red.delay = 1f;
            red.particles = Make("Particles", 0f, 0f, monster.transform);
            red.particles.AddComponent<ParticleSystem>().duration = 0.5f;
            red.particles.AddComponent<ParticleScript>();
            red.particles.SetActive(false);
        }

        GameObject bat = Make("Bat", 1.2f, -0.4f);
        Sprite(bat, 0.16f, 0.16f);
        bat.AddComponent<Animator>();
        BatController batController = bat.AddComponent<BatController>();
        batController.maxSpeed = 0.1f;
        batController.waitTime = 1f;
    }

    static void Overworld()
    {
        GameObject level = Make("Level2", 0f, 0f);
        OverworldManager manager = level.AddComponent<OverworldManager>();
        manager.health = 80;
        manager.potionCount = new[] { 2, 1, 0, 2 };
        manager.enemyHealth = new[] { 10, 15, 20, 30 };
        manager.enemyAttack = new[] { 8, 10, 12, 15 };
        manager.enemyDefense = new[] { 1, 2, 3, 4 };
        for (int i = 0; i < 4; i++)
        {
            manager.enemySprite[i] = new Sprite("enemy " + i, 64f, 64f);
            manager.enemyHitSprite[i] = new Sprite("enemy hit " + i, 64f, 64f);
            manager.background[i] = new Sprite("background " + i, 640f, 480f);
        }
        manager.boss = new RuntimeAnimatorController { name = "Boss", triggers = { ["hurt"] = new[] { ("BossHurt", 0.3f) } } };

        Camera camera = MainCamera(0.8f, 0f, 0.72f, 10f / 9f, level.transform);
        AudioControllerOverworld audio = camera.gameObject.AddComponent<AudioControllerOverworld>();
        audio.musicSource = Source(camera.gameObject);
        audio.musicSound = new AudioClip("overworld", 20f);
        audio.encounterSound = new AudioClip("encounter", 1f);
        audio.level = level;

        GameObject player = Player("Player_Overworld", 0f, level.transform);
        PlayerControllerOverworld controller = player.AddComponent<PlayerControllerOverworld>();
        controller.speed = 0.6f;
        controller.minDistance = 60;
        controller.maxDistance = 120;

        for (int i = 1; i <= 3; i++)
        {
            GameObject checkpoint = Make("CheckPoint " + i, 0.5f * i, 0f, level.transform);
            Box(checkpoint, 0.16f, 0.16f, true);
            checkpoint.AddComponent<CheckPointScript>();
        }
    }

    static void Fight()
    {
        Camera camera = MainCamera(320f, 240f, 240f, 4f / 3f);
        AudioControllerFight audio = camera.gameObject.AddComponent<AudioControllerFight>();
        audio.musicSource = Source(camera.gameObject, new AudioClip("fight", 20f), true);
        audio.sfxSource = Source(camera.gameObject);
        (string, float)[] sounds =
        {
            ("victory", 1.5f), ("victory_final", 2f), ("cursor", 0.1f), ("heal", 0.5f), ("item", 0.5f), ("poison", 0.5f),
            ("run", 0.5f), ("magic", 0.5f), ("hit", 0.3f), ("hurt", 0.3f), ("dead", 1.5f)
        };
        audio.sounds = System.Array.ConvertAll(sounds, s => new AudioControllerFight.audioDict { name = s.Item1, clip = new AudioClip(s.Item1, s.Item2) });

        GameObject fighters = Make("Fighters", 0f, 0f);
        GameObject hero = Make("Hero", 440f, 260f, fighters.transform);
        Sprite(hero, 64f, 64f);
        hero.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController
        {
            name = "Hero",
            triggers =
            {
                ["Fight"] = new[] { ("SwordThrust", 0.3f), ("SwordHold", 0.3f) },
                ["Hurt"] = new[] { ("Hurt", 0.5f) },
                ["Heal"] = new[] { ("Heal", 0.5f) },
                ["Victory"] = new[] { ("Victory", 1f) },
                ["Dead"] = new[] { ("Dead", 1000f) }
            }
        };
        PlayerFightController heroController = hero.AddComponent<PlayerFightController>();
        heroController.maxHealth = 100;
        heroController.attack = 10;
        heroController.defense = 2;
        heroController.healmin = 20;
        heroController.healmax = 40;
        heroController.runChance = 50;

        GameObject enemy = Make("BlobMonster", 200f, 260f, fighters.transform);
        Sprite(enemy, 64f, 64f);
        enemy.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Blob", triggers = { ["hurt"] = new[] { ("Hurt", 0.3f) } } };
        MonsterFightScript monster = enemy.AddComponent<MonsterFightScript>();
        monster.markerColours = new[] { Color.white, new Color(1f, 0.8f, 0.2f) };
        monster.markerKillTime = 1f;
        GameObject marker = Make("HitMarker", 0f, 0f);
        marker.AddComponent<RectTransform>();
        DamageMarkerController markerController = marker.AddComponent<DamageMarkerController>();
        markerController.moveAmt = 1f;
        markerController.moveSpeed = 40f;
        GameObject damage = Make("Damage", 0f, 0f, marker.transform);
        damage.AddComponent<RectTransform>();
        damage.AddComponent<Text>();
        monster.hitMarker = Engine.Asset(marker);

        GameObject scene = Make("FightScene", 0f, 0f);
        Make("Background", 320f, 240f, scene.transform).AddComponent<Image>();
        GameObject heroPanel = Make("HeroPanel", 480f, 100f, scene.transform);
        PanelScript panel = heroPanel.AddComponent<PanelScript>();
        panel.Hero = hero;
        panel.Enemy = enemy;
        panel.HeroBar = Make("HeroBar", 480f, 180f, heroPanel.transform);
        panel.healthBar = Make("HealthBar", 480f, 180f, panel.HeroBar.transform).AddComponent<Image>();
        panel.HeroMenu = Make("HeroMenu", 480f, 100f, heroPanel.transform);
        panel.HeroCursor = Make("HeroCursor", 440f, 160f, panel.HeroMenu.transform);
        panel.HeroCursor.AddComponent<RectTransform>();
        panel.HeroMenu.SetActive(false);
        panel.ItemMenu = Make("ItemMenu", 480f, 100f, heroPanel.transform);
        string[] items = { "Heal", "Attack", "Speed", "Poison" };
        for (int i = 0; i < items.Length; i++)
        {
            Make(items[i], 500f, 160f - 42f * i, panel.ItemMenu.transform).AddComponent<Text>().text = items[i];
        }
        panel.ItemCursor = Make("ItemCursor", 440f, 160f, panel.ItemMenu.transform);
        panel.ItemCursor.AddComponent<RectTransform>();
        panel.ItemMenu.SetActive(false);
        panel.victory = Make("Victory", 320f, 300f, heroPanel.transform);
        panel.victory.SetActive(false);
        panel.dead = Make("Dead", 320f, 300f, heroPanel.transform);
        panel.dead.SetActive(false);

        GameObject lose = Make("LoseScene", 320f, 240f);
        GameOverScript gameOver = lose.AddComponent<GameOverScript>();
        gameOver.gameOver = Make("GameOver", 320f, 240f, lose.transform);
        gameOver.gameOver.AddComponent<Image>();
        gameOver.gameOverText = Make("GameOverText", 320f, 240f, lose.transform);
        gameOver.gameOverText.AddComponent<TMPro.TextMeshProUGUI>();
        lose.SetActive(false);

        audio.FightScene = scene;
        audio.Fighters = fighters;
        audio.LoseScene = lose;
    }
}
