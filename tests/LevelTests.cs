/*
 * Drives GB Scene through the shared Game helpers and checks how the level grows chest by chest.
 * It covers movement limits, the chest fade and freeze, and the rewards: camera follow, sword,
 * sounds, music and the star. It also covers sword hits, damage and death, enemy movement, and the
 * exits to the overworld and the menu. Each Game.Level call restarts from the main menu, so a
 * second call inside one test begins a fresh run. Game.Level(n) replays the first n chests'
 * commands in order, so each later chest's path depends on the earlier ones.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Evaluated on every access, so each read finds the Player of whatever scene is currently
    /// loaded.
    /// </summary>
    static PlayerController Player => Game.Get<PlayerController>("Player");
    /// <summary>
    /// Picked by position on the camera: the tests treat the first as the chest sound, the second
    /// as the music and the third as footsteps.
    /// </summary>
    static AudioSource[] Sources => Engine.FindAny("Main Camera").GetComponents<AudioSource>();

    [Fact]
    public void EachChestUnlocksMoreWalking()
    {
        // Before any chest, left, up and down leave the player where it is, and only right moves
        // it.
        Game.Level();
        Vector3 start = Player.transform.position;
        Game.Play("hold A 0.5", "wait 0.5", "hold W 0.5", "wait 0.5", "hold S 0.5", "wait 0.5");
        Assert.Equal(start, Player.transform.position);
        Game.Play("hold D 0.5");
        Assert.True(Player.transform.position.x > start.x);

        // After one chest the state is leftRight, so up still does nothing. The second chest
        // switches to basicMovement, which is what lets the upward walk reach and remove Chest 3.
        Game.Level(1);
        Assert.Equal(PlayerController.movementStates.leftRight, Player.movementState);
        float y = Player.transform.position.y;
        Game.Play("hold W 0.5", "wait 0.5");
        Assert.Equal(y, Player.transform.position.y);
        Game.OpenChest(1);
        Assert.Null(GameObject.Find("Chest 2"));
        Assert.Equal(PlayerController.movementStates.basicMovement, Player.movementState);
        Game.OpenChest(2);
        Assert.Null(GameObject.Find("Chest 3"));
    }

    [Fact]
    public void OpeningAChestFreezesThePlayerWhileItFades()
    {
        Game.Level();
        // Pressing E away from a chest changes neither the movement state nor the sprite.
        Game.Play("press E");
        Assert.Equal(PlayerController.movementStates.rightOnly, Player.movementState);
        Assert.Equal("Player", Player.GetComponent<SpriteRenderer>().sprite.name);

        Game.Play("hold D 0.8", "press E");
        Assert.Equal(Player.achievementSprite, Player.GetComponent<SpriteRenderer>().sprite);
        // Half a second after opening, the player still can't move and the chest's alpha lies
        // between 0.3 and 0.7.
        Vector3 opened = Player.transform.position;
        Game.Play("hold D 0.5");
        Assert.Equal(opened, Player.transform.position);
        Assert.InRange(Game.Get<SpriteRenderer>("Chest 1").material.color.a, 0.3f, 0.7f);
        // At 1.1 s the chest is gone but the player stays disabled, and leftRight only returns by
        // 1.25 s.
        Game.Play("wait 0.6");
        Assert.Null(Engine.FindAny("Chest 1"));
        Assert.Equal(PlayerController.movementStates.disabled, Player.movementState);
        Game.Play("wait 0.15");
        Assert.Equal(PlayerController.movementStates.leftRight, Player.movementState);
    }

    [Fact]
    public void ChestsGiveTheirRewardsInTurn()
    {
        Game.Level(2);
        Game.Play("hold W 0.95", "press E");
        // The third chest plays its clip on the first source.
        Assert.True(Sources[0].isPlaying);
        Assert.Equal("chest", Sources[0].clip.name);
        Game.Play("wait 1.3");

        Game.OpenChest(3);
        // The fourth chest parents the camera to the player.
        Assert.Equal(Player.transform, Camera.main.transform.parent);

        Game.Play("hold D 1.3", "press E", "wait 0.5");
        GameObject sword = GameObject.Find("Sword(Clone)");
        // The fifth chest's sword appears above the player, equips it and is gone by 1.4 s after
        // opening.
        Assert.True(sword.transform.position.y > Player.transform.position.y);
        Assert.True(Player.equipped);
        Game.Play("wait 0.9");
        Assert.Null(GameObject.Find("Sword(Clone)"));

        Assert.False(Sources[1].isPlaying);
        // The sixth chest starts the second source at full volume.
        Game.OpenChest(5);
        Assert.True(Sources[1].isPlaying);
        Assert.Equal(1f, Sources[1].volume);

        Game.Play("hold S 0.9", "press E", "wait 0.1");
        Assert.NotNull(GameObject.Find("Star(Clone)"));
        // While the star shows, the music is lowered to 0.75, and it is back to 1 (to five
        // decimals) within 1.3 s.
        Assert.Equal(0.75f, Sources[1].volume);
        Game.Play("wait 1.3");
        Assert.Equal(1f, Sources[1].volume, 5);
    }

    [Fact]
    public void ASoundEffectWithTheMusicOffLeavesTheMusicVolume()
    {
        Game.Level(3);
        // Here the music has not started yet, so if the fourth chest's sound reset the volume to 1
        // this 0.5 would be lost.
        Sources[1].volume = 0.5f;
        Game.OpenChest(3);
        Assert.Equal(0.5f, Sources[1].volume);
    }

    [Fact]
    public void UntilTheFourthChestTheCameraScrollsAScreen()
    {
        Game.Level(3);
        // Without the fourth chest's camera follow, walking 2.6 s right starts a scroll. At 0.2 s,
        // x lies strictly inside 0 to 1.6 and the player is disabled. By 0.8 s the camera has
        // reached 1.6 and walking works again.
        Game.Play("hold D 2.6", "wait 0.2");
        float x = Camera.main.transform.position.x;
        Assert.InRange(x, 0.01f, 1.59f);
        Assert.False(Player.enabled);
        Vector3 frozen = Player.transform.position;
        Game.Play("hold D 0.5");
        Assert.Equal(frozen, Player.transform.position);
        Game.Play("wait 0.6");
        Assert.Equal(1.6f, Camera.main.transform.position.x, 4);
        Assert.True(Player.enabled);
        Game.Play("hold D 0.5");
        Assert.True(Player.transform.position.x > frozen.x);
    }

    [Fact]
    public void FootstepsPlayOnceSoundEffectsAreOn()
    {
        Game.Level(2);
        Game.Play("hold A 0.3");
        // Footsteps stay silent until the third chest is opened.
        Assert.False(Sources[2].isPlaying);
        Game.OpenChest(2);
        Game.Play("hold S 0.5");
        Assert.True(Sources[2].isPlaying);
    }

    [Fact]
    public void TheSwordCutsTheBushAheadAndKillsRedMonsters()
    {
        Game.Level(5);
        Tilemap bushes = Game.Get<Tilemap>("Bushes");
        // J disables movement for the swing, and fightMovement follows within 0.3 s.
        Game.Play("press J");
        Assert.Equal(PlayerController.movementStates.disabled, Player.movementState);
        Game.Play("wait 0.3");
        Assert.Equal(PlayerController.movementStates.fightMovement, Player.movementState);
        // A swing from the start leaves tile (15,2). After 0.9 s to the right it cuts (15,2) but
        // not (16,2), so only the tile ahead goes.
        Assert.True(bushes.HasTile(new Vector3Int(15, 2, 0)));
        Game.Play("hold D 0.9", "press J");
        Assert.False(bushes.HasTile(new Vector3Int(15, 2, 0)));
        Assert.True(bushes.HasTile(new Vector3Int(16, 2, 0)));

        Game.Level(5);
        // This path puts the player in sword reach of RedMonster 1. The kill leaves two particle
        // objects that clear within 0.6 s, and health stays at 3.
        Game.Play("hold S 1.42", "hold D 0.4", "press J");
        Assert.Null(GameObject.Find("RedMonster 1"));
        Assert.NotNull(GameObject.Find("Particles"));
        Assert.NotNull(GameObject.Find("Particles(Clone)"));
        Game.Play("wait 0.6");
        Assert.Null(GameObject.Find("Particles"));
        Assert.Null(GameObject.Find("Particles(Clone)"));
        Assert.Equal(3f, Player.health);
    }

    [Fact]
    public void TouchingARedMonsterHurtsOnceUntilTheBlinkingEnds()
    {
        Game.Level(5);
        // Walking 0.2 s further touches the monster instead. Health drops from 3 to 2, the player
        // rebounds left with the cry sprite and blinks.
        Game.Play("hold S 1.42", "hold D 0.6");
        Assert.Equal(2f, Player.health);
        Assert.Equal(PlayerController.movementStates.rebound, Player.movementState);
        Assert.Equal(Player.crySprite, Player.GetComponent<SpriteRenderer>().sprite);
        Vector3 hit = Player.transform.position;
        Game.Play("wait 0.1");
        Assert.True(Player.transform.position.x < hit.x);
        Assert.True(Player.GetComponent<Renderer>().material.color.a < 1f);

        Vector3 monster = GameObject.Find("RedMonster 1").transform.position;
        // Touching again during the blink costs nothing. Once alpha is back to 1, a new touch
        // drops health to 1.
        Player.transform.position = monster;
        Game.Play("wait 0.1");
        Assert.Equal(2f, Player.health);
        Game.Play("wait 1");
        Assert.Equal(1f, Player.GetComponent<Renderer>().material.color.a);
        Player.transform.position = hit + new Vector3(-0.3f, 0f);
        Game.Play("wait 0.1");
        Player.transform.position = GameObject.Find("RedMonster 1").transform.position;
        Game.Play("wait 0.1");
        Assert.Equal(1f, Player.health);
    }

    [Fact]
    public void AtZeroHealthADeadSpriteStaysAndTheMenuReturns()
    {
        Game.Level(5);
        // Starting at 1 health, the same touch kills: the player object is gone, a dead sprite
        // remains and the camera is unparented. The scene holds for 2.5 s and is MainMenu one
        // second later.
        Player.health = 1f;
        Game.Play("hold S 1.42", "hold D 0.6");
        Assert.Null(GameObject.Find("Player"));
        Assert.Equal("dead", GameObject.Find("New Game Object").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(Camera.main.transform.parent);
        Game.Play("wait 2.5");
        Assert.Equal(new[] { "GB Scene" }, Engine.scenes);
        Game.Play("wait 1");
        Assert.Equal(new[] { "MainMenu" }, Engine.scenes);
    }

    [Fact]
    public void RedMonstersPatrolASquareAndTheBatWanders()
    {
        // The seed makes the bat's wandering repeatable. The monster moves away and is back within
        // 0.005 of its start after 4 s, having closed its square.
        Random.InitState(1);
        Game.Level();
        Transform monster = GameObject.Find("RedMonster 1").transform;
        Transform bat = GameObject.Find("Bat").transform;
        Vector3 start = monster.position, batStart = bat.position;
        Game.Play("wait 1");
        Assert.True((monster.position - start).magnitude > 0.03f);
        Game.Play("wait 3");
        Assert.True((monster.position - start).magnitude < 0.005f);
        Assert.True((bat.position - batStart).magnitude > 0.05f);
    }

    [Fact]
    public void WithNoRedMonsterLeftTheSavePointLeadsToTheOverworld()
    {
        Game.Level(7);
        // After all seven chests, these moves kill RedMonster 2, but the save point stays
        // inactive. Only after the second swing further left does it appear, and walking right
        // into it loads Overworld.
        Game.Play("hold S 0.7", "hold A 0.35", "press J", "wait 0.5");
        Assert.Null(GameObject.Find("RedMonster 2"));
        Assert.False(Engine.FindAny("SavePoint").activeSelf);
        Game.Play("hold A 1", "press J", "wait 0.5");
        Assert.NotNull(GameObject.Find("SavePoint"));
        Game.Play("hold D 2");
        Assert.Equal(new[] { "Overworld" }, Engine.scenes);
    }

    [Fact]
    public void EscapeReturnsToTheMenu()
    {
        Game.Level();
        Game.Play("press Escape", "wait 0.1");
        Assert.Equal(new[] { "MainMenu" }, Engine.scenes);
    }
}
