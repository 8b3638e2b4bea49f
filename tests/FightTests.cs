using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
    /// <summary>
    /// These properties are expression-bodied, so each read searches the loaded objects again. A
    /// value read before a scene change is therefore not carried over.
    /// </summary>
    static PanelScript Panel => Game.Get<PanelScript>("HeroPanel");
    static PlayerFightController Hero => Game.Get<PlayerFightController>("Hero");
    static MonsterFightScript Enemy => Game.Get<MonsterFightScript>("BlobMonster");
    static AudioControllerFight FightAudio => Camera.main.GetComponent<AudioControllerFight>();
    /// <summary>
    /// Checks the hero animator's state on layer 0. The stub animator plays a trigger's states in
    /// turn and then returns to Idle, so the length of the preceding wait decides which state is
    /// seen.
    /// </summary>
    static bool HeroIn(string state) => Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    /// <summary>
    /// The scene value is built from its name alone, so this asks the engine about the fight scene
    /// even before any fight has run.
    /// </summary>
    static bool Fighting => SceneManager.GetSceneByName("TurnBasedFight").isLoaded;

    [Fact]
    public void ARandomEncounterPlaysTheJingleThenTheFightHidesTheOverworld()
    {
        OverworldManager level = Game.Overworld();
        PlayerControllerOverworld player = Game.Get<PlayerControllerOverworld>("Player_Overworld");
        AudioSource music = Game.Get<AudioControllerOverworld>("Main Camera").musicSource;
        Game.Play("hold W 0.5", "hold A 0.5");
        // Holding W and then A for half a second each leaves the player above and to the left of
        // the origin.
        Assert.True(player.transform.position.y > 0.1f && player.transform.position.x < -0.1f);
        Game.Play("hold S 0.17", "wait 1");
        Assert.Equal(70, player.distance);
        Assert.True(player.canMove);
        // Steps south a tenth of a second at a time, for at most 20 tries, until an encounter
        // stops the player from moving.
        for (int i = 0; i < 20 && player.canMove; i++)
        {
            Game.Play("hold S 0.1");
        }
        Assert.Equal("encounter", music.clip.name);
        Assert.True(music.isPlaying);
        Game.Play("wait 0.1");
        // A tenth of a second into the encounter, the camera's field of view has left the stub
        // default of 60.
        Assert.NotEqual(60f, Camera.main.fieldOfView);
        Game.Play("wait 1");
        // One second later the fight scene is loaded and the overworld player is hidden, and the
        // enemy index is 0.
        Assert.True(Fighting);
        Assert.False(player.gameObject.activeSelf);
        Assert.Equal(0, level.currentEnemy);

        // A run chance of 100 makes the escape succeed. Z opens the hero menu on attack, W wraps
        // up to run, and Z picks it.
        Hero.runChance = 100;
        Game.Play("wait 1.5", "press Z", "press W", "press Z", "wait 1");
        Assert.False(Fighting);
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal("overworld", music.clip.name);
        Assert.True(music.isPlaying);
        // Movement must work again after the fight: holding D moves the player right of where it
        // stood.
        Vector3 back = player.transform.position;
        Game.Play("hold D 0.3");
        Assert.True(player.transform.position.x > back.x);
    }

    [Fact]
    public void ACheckpointMovesToTheNextEnemyAndStartsItsFight()
    {
        OverworldManager level = Game.Overworld();
        // An extra 0.08-unit box collider with a body, half a unit right of the origin. The
        // checkpoint steps below must still pass with it present.
        GameObject wanderer = new GameObject("Wanderer");
        wanderer.AddComponent<BoxCollider2D>().size = new Vector2(0.08f, 0.08f);
        wanderer.AddComponent<Rigidbody2D>();
        wanderer.transform.position = new Vector3(0.5f, 0f, 0f);
        Game.Play("wait 0.1");
        Assert.NotNull(GameObject.Find("CheckPoint 1"));
        Assert.True(Game.Get<PlayerControllerOverworld>("Player_Overworld").canMove);
        // Walking right for a second reaches the first checkpoint. The level moves to enemy 1, the
        // checkpoint object is gone, and 1.2 s later that enemy's fight starts.
        Game.Play("hold D 1");
        Assert.Equal(1, level.currentEnemy);
        Assert.Null(GameObject.Find("CheckPoint 1"));
        Game.Play("wait 1.2");
        Assert.True(Fighting);
        Assert.Equal(1, Panel.currentEnemy);
    }

    [Fact]
    public void EscapeReturnsToTheMenuFromTheOverworldAndTheFight()
    {
        Game.Overworld();
        // Escape leaves only MainMenu loaded, both from the overworld alone and with the fight
        // scene loaded over it.
        Game.Play("press Escape", "wait 0.1");
        Assert.Equal(new[] { "MainMenu" }, Engine.scenes);
        Game.Overworld();
        Game.Fight();
        Game.Play("press Escape", "wait 0.1");
        Assert.Equal(new[] { "MainMenu" }, Engine.scenes);
    }

    [Fact]
    public void TheFightTakesTheEnemyFromLevel2sTables()
    {
        OverworldManager level = Game.Overworld();
        Game.Fight();
        // Straight after Game.Overworld, Game.Fight takes the level's entries at index 1 for the
        // enemy sprite, hit sprite and background. These numbers are the stats the fight starts
        // with.
        Assert.Equal((15, 10, 2), (Enemy.health, Enemy.attack, Enemy.defense));
        Assert.Equal(level.enemySprite[1], Enemy.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(level.enemyHitSprite[1], Enemy.hitSprite);
        Assert.Equal(level.background[1], Game.Get<Image>("Background").sprite);
        Assert.Equal((85, 110, 15, 5), (Hero.health, Hero.maxHealth, Hero.attack, Hero.defense));
        // 85/110 is about 0.7727. The bar may read up to 0.011 above that, for example 0.78, but
        // never below it.
        Assert.InRange(Panel.healthBar.fillAmount, 85f / 110f, 85f / 110f + 0.011f);
        Assert.Equal(PanelScript.state.idle, Panel.upperState);
        // Grey marks an item with none left; a later test turns Speed white by giving one.
        Assert.Equal(Color.gray, Panel.ItemMenu.transform.Find("Speed").GetComponent<Text>().color);
        Assert.Equal(Color.white, Panel.ItemMenu.transform.Find("Heal").GetComponent<Text>().color);
        Assert.Equal("Blob", Enemy.GetComponent<Animator>().runtimeAnimatorController.name);
    }

    [Fact]
    public void TheMenusOpenMoveWrapAndGoBack()
    {
        Game.Overworld();
        PanelScript panel = Game.Fight();
        // X with no menu open leaves the panel idle.
        Game.Play("press X");
        Assert.Equal(PanelScript.state.idle, panel.upperState);
        // The hero menu order, as these moves show, is attack, heal, items, run, wrapping at both
        // ends. S steps down and W steps up.
        Game.Play("press Z");
        Assert.True(panel.HeroMenu.activeSelf);
        Game.Play("press S");
        Assert.Equal(PanelScript.heroMenuState.heal, panel.heroState);
        Game.Play("press W", "press W");
        Assert.Equal(PanelScript.heroMenuState.run, panel.heroState);
        Game.Play("press S");
        Assert.Equal(PanelScript.heroMenuState.attack, panel.heroState);
        Game.Play("press S", "press S", "press Z");
        Assert.True(panel.ItemMenu.activeSelf && !panel.HeroMenu.activeSelf);
        // In the item menu, W from the first entry wraps up to poison. Each X backs out one level.
        Game.Play("press W");
        Assert.Equal(PanelScript.itemMenuState.poison, panel.itemState);
        Game.Play("press X");
        Assert.True(panel.HeroMenu.activeSelf && !panel.ItemMenu.activeSelf);
        Game.Play("press X");
        Assert.Equal(PanelScript.state.idle, panel.upperState);
        Assert.False(panel.HeroMenu.activeSelf);

        // The hero menu reopens on items, where it was left. W, W moves to attack and the next Z
        // picks it, so the later Z, X and S arrive while the panel is busy.
        Game.Play("press Z", "press W", "press W", "press Z", "press Z", "press X", "press S");
        Assert.Equal(PanelScript.state.busy, panel.upperState);
        Assert.Equal(PanelScript.heroMenuState.attack, panel.heroState);
        Assert.False(panel.HeroMenu.activeSelf);
    }

    [Fact]
    public void UpThenDownPutsTheCursorsBackOnTheirRow()
    {
        Game.Overworld();
        PanelScript panel = Game.Fight();
        Game.Play("press Z");
        // Each cursor moves one row and back and must return to exactly the same world position.
        // This means up and down steps must be exact inverses.
        Vector3 hero = panel.HeroCursor.transform.position;
        Game.Play("press W", "press S");
        Assert.Equal(hero, panel.HeroCursor.transform.position);
        Game.Play("press S", "press S", "press Z");
        Vector3 item = panel.ItemCursor.transform.position;
        Game.Play("press S", "press W");
        Assert.Equal(item, panel.ItemCursor.transform.position);
    }

    [Fact]
    public void AttackHurtsTheEnemyAndTheEnemyStrikesBack()
    {
        Game.Overworld();
        PanelScript panel = Game.Fight();
        // Zero hero defense guarantees the counterattack hurts, and 30 enemy health keeps the
        // enemy alive through one hit.
        Hero.defense = 0;
        Enemy.health = 30;
        int enemyHealth = Enemy.health, heroHealth = Hero.health;
        float bar = panel.healthBar.fillAmount;
        Game.Play("press Z", "press Z", "wait 0.2");
        Assert.True(HeroIn("SwordThrust"));
        Game.Play("wait 0.55");
        // By 0.75 s a HitMarker clone shows the exact health lost, and its text rises over the
        // next 0.3 s.
        Text damage = GameObject.Find("HitMarker(Clone)").GetComponentInChildren<Text>();
        Assert.Equal((enemyHealth - Enemy.health).ToString(), damage.text);
        Assert.True(Enemy.health < enemyHealth);
        float y = damage.transform.position.y;
        Game.Play("wait 0.3");
        Assert.True(damage.transform.position.y > y);
        Game.Play("wait 0.35");
        // Mid-turn the enemy is pushed right past x 200. After 1.2 s more it is back at 200 to
        // whole units (precision 0), the marker is gone, and the hero and the bar show the
        // counter-hit.
        Assert.True(Enemy.transform.position.x > 200f);
        Game.Play("wait 1.2");
        Assert.Null(GameObject.Find("HitMarker(Clone)"));
        Assert.Equal(PanelScript.state.idle, panel.upperState);
        Assert.True(Hero.health < heroHealth);
        Assert.True(panel.healthBar.fillAmount < bar);
        Assert.Equal(200f, Enemy.transform.position.x, 0);
    }

    [Fact]
    public void HealRestoresAShareOfMaxHealthButNeverPastIt()
    {
        Game.Overworld();
        PanelScript panel = Game.Fight();
        // From 10, a heal ends between 32 and 52 of 110. That is a gain of 22 to 42, or 20% to
        // about 38% of max health.
        Hero.health = 10;
        Game.Play("press Z", "press S", "press Z", "wait 0.1");
        Assert.InRange(Hero.health, 32, 52);
        Assert.True(HeroIn("Heal"));
        int healed = Hero.health;
        Hero.defense = 0;
        Game.Play("wait 3.5");
        Assert.True(Hero.health < healed);
        Assert.Equal(PanelScript.state.idle, panel.upperState);

        // Z, Z picks heal again because the hero menu reopens on the last chosen entry. From 105
        // the heal stops at the 110 maximum.
        Hero.health = 105;
        Game.Play("press Z", "press Z", "wait 0.1");
        Assert.Equal(110, Hero.health);
    }

    [Fact]
    public void PotionsHealToFullAndDoubleAttackUntilUsedUp()
    {
        OverworldManager level = Game.Overworld();
        // The hero starts low, and the heal potion, the first item, still brings the hero to the
        // full 110.
        level.health = 5;
        PanelScript panel = Game.Fight();
        Hero.defense = 0;
        Game.Play("press Z", "press S", "press S", "press Z", "press Z", "wait 0.1");
        Assert.Equal(110, Hero.health);
        Assert.Equal(1, level.potionCount[0]);
        Game.Play("wait 3");
        Assert.True(Hero.health < 110);
        // The bar shows health over max rounded to two places. For example, 95/110 = 0.8636 shows
        // as 0.86.
        Assert.Equal(Mathf.Round(Hero.health / 110f * 100f) / 100f, panel.healthBar.fillAmount);
        // Z, Z reopens the hero menu on items and the item menu on heal. S steps to the attack
        // potion, which doubles attack from 15 to 30 and uses up the last one.
        Game.Play("press Z", "press Z", "press S", "press Z", "wait 0.1");
        Assert.Equal(30, Hero.attack);
        Assert.Equal(0, level.potionCount[1]);
        Assert.Equal(Color.gray, panel.ItemMenu.transform.Find("Attack").GetComponent<Text>().color);
        // With none left, choosing the grey attack potion does nothing: the panel stays in the
        // item menu and attack stays 30.
        Game.Play("wait 3", "press Z", "press Z", "press Z", "wait 0.1");
        Assert.Equal(PanelScript.state.itemMenu, panel.upperState);
        Assert.Equal(30, Hero.attack);
    }

    [Fact]
    public void TheSpeedPotionTriplesTheRunChanceAndRuns()
    {
        OverworldManager level = Game.Overworld();
        level.potionCount[2] = 1;
        PanelScript panel = Game.Fight();
        Assert.Equal(Color.white, panel.ItemMenu.transform.Find("Speed").GetComponent<Text>().color);
        // From heal, S, S reaches speed. The run chance triples, 50 to 150, and the run is taken
        // at once, so 0.6 s later the fight is over.
        Game.Play("press Z", "press S", "press S", "press Z", "press S", "press S", "press Z");
        Assert.Equal(150, Hero.runChance);
        Assert.Equal(0, level.potionCount[2]);
        Game.Play("wait 0.6");
        Assert.False(Fighting);
    }

    [Fact]
    public void PoisonHurtsTheEnemyNowAndAfterEachLaterHit()
    {
        OverworldManager level = Game.Overworld();
        Game.Fight();
        // Items, then W wraps up to poison. A single damage marker appears at once, and one poison
        // potion is left.
        Game.Play("press Z", "press S", "press S", "press Z", "press W", "press Z", "wait 0.2");
        Assert.Equal(1, level.potionCount[3]);
        Assert.Single(Object.FindObjectsOfType<DamageMarkerController>());
        // The next turn picks attack: Z reopens on items, and W, W goes through heal to attack.
        // That hit brings a second marker, the poison's extra damage.
        Game.Play("wait 3", "press Z", "press W", "press W", "press Z", "wait 1.2");
        Assert.Equal(2, Object.FindObjectsOfType<DamageMarkerController>().Length);

        Game.Overworld();
        PanelScript panel = Game.Fight();
        // In a second fight, a fixed random seed and 1 enemy health let the poison alone win. The
        // victory sign shows and the enemy ends at x 200.
        Enemy.health = 1;
        Random.InitState(0);
        Game.Play("press Z", "press S", "press S", "press Z", "press W", "press Z", "wait 1.4");
        Assert.True(Enemy.health <= 0 && panel.victory.activeSelf);
        Assert.Equal(200f, Enemy.transform.position.x);
    }

    [Fact]
    public void RunWritesBackToLevel2ButNeverFromTheBoss()
    {
        OverworldManager level = Game.Overworld();
        PanelScript panel = Game.Fight();
        // A run chance of -1 makes the run fail, so the fight stays on and the panel goes busy.
        Hero.runChance = -1;
        Game.Play("press Z", "press W", "press Z", "wait 0.6");
        Assert.True(Fighting);
        Assert.Equal(PanelScript.state.busy, panel.upperState);
        Game.Play("wait 2.5");
        // After the failed turn, runChance 100 and Z, Z (the menu reopens on run) succeed, and the
        // hero's health is written back to the level.
        Hero.runChance = 100;
        int health = Hero.health;
        Game.Play("press Z", "press Z", "wait 0.6");
        Assert.False(Fighting);
        Assert.Equal(health, level.health);

        level = Game.Overworld();
        // Enemy 2 is the boss, with the level's boss controller. Even at 100 the run is refused
        // and the hero menu stays open, and a speed potion is refused and not spent.
        level.currentEnemy = 2;
        panel = Game.Fight();
        Assert.Equal(level.boss, Enemy.GetComponent<Animator>().runtimeAnimatorController);
        Hero.runChance = 100;
        Game.Play("press Z", "press W", "press Z", "wait 1");
        Assert.True(Fighting);
        Assert.Equal(PanelScript.state.heroMenu, panel.upperState);
        level.potionCount[2] = 1;
        Game.Play("press W", "press Z", "press S", "press S", "press Z", "wait 1");
        Assert.True(Fighting);
        Assert.Equal(1, level.potionCount[2]);
    }

    [Fact]
    public void VictoryReturnsToTheOverworldOrAfterTheBossToTheMenu()
    {
        Game.Overworld();
        PanelScript panel = Game.Fight();
        // With 1 health the first attack wins: the victory sign and music appear, and 1.5 s later
        // the overworld is back with its player.
        Enemy.health = 1;
        Game.Play("press Z", "press Z", "wait 1");
        Assert.True(panel.victory.activeSelf);
        Assert.Equal("victory", FightAudio.musicSource.clip.name);
        Game.Play("wait 1.5");
        Assert.False(Fighting);
        Assert.True(GameObject.Find("Player_Overworld") != null);

        // After the boss, enemy 2, the final victory music plays, and 2 s later only MainMenu is
        // loaded.
        Game.Overworld().currentEnemy = 2;
        Game.Fight();
        Enemy.health = 1;
        Game.Play("press Z", "press Z", "wait 1");
        Assert.Equal("victory_final", FightAudio.musicSource.clip.name);
        Game.Play("wait 2");
        Assert.Equal(new[] { "MainMenu" }, Engine.scenes);
    }

    [Fact]
    public void DefeatShowsTheDeadSignThenTheLoseScreenThenTheMenu()
    {
        Game.Overworld();
        PanelScript panel = Game.Fight();
        // One health, no defense and a failed run let the enemy's reply bring the hero to 0. The
        // dead sign and music follow.
        Hero.health = 1;
        Hero.defense = 0;
        Hero.runChance = -1;
        Game.Play("press Z", "press W", "press Z", "wait 2.2");
        Assert.Equal(0, Hero.health);
        Assert.True(panel.dead.activeSelf);
        Assert.Equal("dead", FightAudio.musicSource.clip.name);
        Game.Play("wait 3");
        // Three seconds later the lose scene has replaced the fight. Its game-over image grows
        // more opaque over the next second, and 5 s on only the menu is loaded.
        GameObject lose = GameObject.Find("LoseScene");
        Assert.Null(GameObject.Find("FightScene"));
        float alpha = lose.GetComponent<GameOverScript>().gameOver.GetComponent<Image>().color.a;
        Game.Play("wait 1");
        Assert.True(lose.GetComponent<GameOverScript>().gameOver.GetComponent<Image>().color.a > alpha);
        Game.Play("wait 5");
        Assert.Equal(new[] { "MainMenu" }, Engine.scenes);
    }

    [Fact]
    public void HealthDecreaseFillsTheBarAndPlaysTheHerosAnimations()
    {
        Game.Overworld();
        Game.Fight();
        // A HealthDecrease script is built by hand, with its own Image bar and the fight's hero as
        // its player. After 1.5 s the bar reads 0.75 to 0.76, and then the hero passes through
        // SwordThrust, Victory, Hurt and Dead at 5 s steps.
        HealthDecrease script = new GameObject("Health").AddComponent<HealthDecrease>();
        script.healthBar = script.gameObject.AddComponent<Image>();
        script.player = Hero.gameObject;
        Game.Play("wait 1.5");
        Assert.InRange(script.healthBar.fillAmount, 0.75f, 0.76f);
        Game.Play("wait 3.6");
        Assert.True(HeroIn("SwordThrust"));
        foreach (string state in new[] { "Victory", "Hurt", "Dead" })
        {
            Game.Play("wait 5");
            Assert.True(HeroIn(state), state);
        }
    }
}
