/*
 * Runs the menu and turn flow of a turn-based fight scene. Start copies the current enemy's stats,
 * sprites and background from the OverworldManager on the "Level2" object, then fills the hero's
 * health bar while input is locked. Update turns keys into cursor moves, selections and back
 * steps, but only while upperState is idle, heroMenu or itemMenu. Every chosen action first sets
 * upperState to busy, and the action coroutines then chain into EnemyAttack, which returns to idle
 * unless the hero has died. FightOver writes health and potions back to the OverworldManager and
 * unloads the fight scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Experimental.Rendering;

public class PanelScript : MonoBehaviour
{
    /// <summary>
    /// Potion stock per item; the indices follow itemMenuState order: 0 heal, 1 attack, 2 speed, 3
    /// poison. Start replaces this array with the OverworldManager's one.
    /// </summary>
    public int[] potionCount = new int[4];
    public GameObject HeroMenu;
    public GameObject ItemMenu;
    public GameObject HeroBar;
    public GameObject Hero;
    public GameObject Enemy;
    public GameObject HeroCursor;
    public GameObject ItemCursor;
    public Image healthBar;
    private float health;
    private float maxHealth;
    private int healthUpdates;
    /// <summary>
    /// Scale factor for the cursor step: each menu row is 31.55 * dum units apart, so 640/480 ≈
    /// 1.333 gives about 42.07 units per row.
    /// </summary>
    public float dum = 640f / 480f;

    /// <summary>
    /// up() and down() step through these values with ++ and --, so the four menu entries must stay
    /// consecutive and in on-screen order; none is never reached by cursor moves.
    /// </summary>
    public enum heroMenuState
    {
        attack,
        heal,
        item,
        run, 
        none
    }

    public enum itemMenuState
    {
        heal,
        attack,
        speed,
        poison,
        none
    }

    /// <summary>
    /// upperState gates input: Update ignores keys while it is filling or busy.
    /// </summary>
    public enum state
    {
        filling,
        heroMenu,
        itemMenu,
        idle,
        busy
    }

    public state upperState;

    public heroMenuState heroState = heroMenuState.attack;
    public itemMenuState itemState = itemMenuState.heal;

    public GameObject victory;
    public GameObject dead;
    public int currentEnemy;

    void Start()
    {
        // Starts empty so that FillHealth can animate the bar up to the hero's current health.
        healthBar.fillAmount = 0;
        potionCount = GameObject.Find("Level2").GetComponent<OverworldManager>().potionCount;


        // Grays out the label of any potion whose stock is already zero; selecting it later does
        // nothing.
        if(potionCount[0] == 0)
        {
            ItemMenu.transform.Find("Heal").GetComponent<Text>().color = Color.gray;
        }
        if(potionCount[1] == 0)
        {
            ItemMenu.transform.Find("Attack").GetComponent<Text>().color = Color.gray;
        }
        if (potionCount[2] == 0)
        {
            ItemMenu.transform.Find("Speed").GetComponent<Text>().color = Color.gray;
        }
        if (potionCount[3] == 0)
        {
            ItemMenu.transform.Find("Poison").GetComponent<Text>().color = Color.gray;
        }

        currentEnemy = GameObject.Find("Level2").GetComponent<OverworldManager>().currentEnemy;

        // Enemy index 3 gets the OverworldManager's boss animator controller; the same index also
        // blocks Run and the speed potion.
        if (currentEnemy == 3)
        {
            Enemy.GetComponent<Animator>().runtimeAnimatorController = GameObject.Find("Level2").GetComponent<OverworldManager>().boss;
        }

        GameObject.Find("Background").GetComponent<Image>().sprite = GameObject.Find("Level2").GetComponent<OverworldManager>().background[currentEnemy];
        // Every per-enemy table on the OverworldManager is indexed by currentEnemy, so each table
        // needs an entry at that index.
        Enemy.GetComponent<MonsterFightScript>().health =       GameObject.Find("Level2").GetComponent<OverworldManager>().enemyHealth[currentEnemy];
        Enemy.GetComponent<MonsterFightScript>().attack =   GameObject.Find("Level2").GetComponent<OverworldManager>().enemyAttack[currentEnemy];
        Enemy.GetComponent<MonsterFightScript>().defense = GameObject.Find("Level2").GetComponent<OverworldManager>().enemyDefense[currentEnemy];
        
        Enemy.GetComponent<SpriteRenderer>().sprite = GameObject.Find("Level2").GetComponent<OverworldManager>().enemySprite[currentEnemy];
        Enemy.GetComponent<MonsterFightScript>().hitSprite = GameObject.Find("Level2").GetComponent<OverworldManager>().enemyHitSprite[currentEnemy];

        health = Hero.GetComponent<PlayerFightController>().health;
        maxHealth = Hero.GetComponent<PlayerFightController>(). maxHealth;
        // FillHealth sets upperState to filling, so no input is read until the bar has been
        // filled.
        StartCoroutine(FillHealth());

    }

    private void Update()
    {
        // The else-if chain handles at most one key per frame, with X (back) taking priority over
        // Z, W and S.
        if(upperState != state.busy && upperState != state.filling)
        {
            if (Input.GetKeyDown(KeyCode.X))
            {
                back();
            }
            else if (Input.GetKeyDown(KeyCode.Z))
            {
                select();
            }
            else if (Input.GetKeyDown(KeyCode.W))
            {
                up();
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                down();
            }
        }
         
    }

    /// <summary>
    /// Moves the menu cursor one row up and wraps from the top entry to the bottom one. In idle,
    /// busy or filling nothing changes, since the switch has no case for those states.
    /// </summary>
    private void up()
    {
        int up = 1;
        switch (upperState)
        {
            case state.heroMenu:
                if(heroState == heroMenuState.attack)
                {
                    // Wrapping from attack to run moves the cursor three rows down: 31.55 * -3 *
                    // 1.333 ≈ -126.2 units.
                    up = -3;
                    heroState = heroMenuState.run;
                }
                else
                {
                    heroState--;
                }
                HeroCursor.GetComponent<RectTransform>().transform.position += new Vector3(0, 31.55f * up * dum, 0);
                break;

            case state.itemMenu:
                if (itemState == itemMenuState.heal)
                {
                    up = -3;
                    itemState = itemMenuState.poison;
                }
                else
                {
                    itemState--;
                }
                ItemCursor.GetComponent<RectTransform>().transform.position += new Vector3(0, 31.55f * up * dum, 0);
                break;
        }
    }

   /// <summary>
   /// Mirror of up(): one row down, wrapping from the last entry (run or poison) back to the first.
   /// </summary>
   private void down()
  {
        int down = 1;
        switch (upperState)
        {
            case state.heroMenu:
                if (heroState == heroMenuState.run)
                {
                    // Wrapping from run to attack moves the cursor three rows up, about +126.2
                    // units at the default dum.
                    down = -3;
                    heroState = heroMenuState.attack;
                }
                else
                {
                    heroState++;
                }
                HeroCursor.GetComponent<RectTransform>().transform.position += new Vector3(0, -31.55f * down * dum, 0);
                break;

            case state.itemMenu:
                if (itemState == itemMenuState.poison)
                {
                    itemState = itemMenuState.heal;
                    down = -3;
                }
                else
                {
                    itemState++;
                }
                ItemCursor.GetComponent<RectTransform>().transform.position += new Vector3(0, -31.55f * down * dum, 0);
                break;
        }

    }

    /// <summary>
    /// Steps back one menu level: item menu to hero menu, and hero menu to idle. The cursor sound
    /// plays even in idle, where nothing else changes. Enum values and cursor positions are not
    /// reset, so they stay matched.
    /// </summary>
    private void back()
    {
        Camera.main.GetComponent<AudioControllerFight>().playSFX(AudioControllerFight.soundsMap["cursor"]);
        if (upperState == state.heroMenu)
        {
            upperState = state.idle;
            HeroMenu.SetActive(false);
        }
        else if (upperState == state.itemMenu)
        {
            upperState = state.heroMenu;
            HeroMenu.SetActive(true);
            ItemMenu.SetActive(false);
        }
    }

    /// <summary>
    /// Z confirms the entry under the cursor. In idle it only opens the hero menu, so that menu has
    /// to be opened before any action.
    /// </summary>
    private void select()
    {
        Camera.main.GetComponent<AudioControllerFight>().playSFX(AudioControllerFight.soundsMap["cursor"]);
        switch (upperState)
        {
            case state.heroMenu:
                heroMenuStateMachine();
                break;

            case state.itemMenu:
                itemMenuStateMachine();
                break;

            case state.idle:
                upperState = state.heroMenu;
                HeroMenu.SetActive(true);
                break;
        }
    }


    /// <summary>
    /// Each potion case runs only if its stock is above zero; with an empty stock, the press leaves
    /// the state and menus as they are. A used potion is taken off the shared array and its label
    /// grays out when the stock reaches zero. The turn then passes to the enemy, or to a run
    /// attempt for the speed potion.
    /// </summary>
    private void itemMenuStateMachine()
    {

        switch (itemState)
        {
            case itemMenuState.heal:
                if(potionCount[0] > 0)
                {
                    upperState = state.busy;
                    HeroMenu.SetActive(false);
                    ItemMenu.SetActive(false);
                    Hero.GetComponent<PlayerFightController>().healFull();
                    Camera.main.GetComponent<AudioControllerFight>().playSFX(AudioControllerFight.soundsMap["heal"]);
                    StartCoroutine(UpdateHealth());
                    potionCount[0]--;
                    
                    if (potionCount[0] == 0)
                    {
                        ItemMenu.transform.Find("Heal").GetComponent<Text>().color = Color.gray;
                    }
                    StartCoroutine(EnemyAttack());
                }
                break;

            case itemMenuState.attack:
                if (potionCount[1] > 0)
                {
                    upperState = state.busy;
                    HeroMenu.SetActive(false);
                    ItemMenu.SetActive(false);
                    // Doubles the hero's attack each time, so two attack potions take 10 to 40.
                    Hero.GetComponent<PlayerFightController>().attack*=2;
                    Hero.GetComponent<Animator>().SetTrigger("Heal");
                    Camera.main.GetComponent<AudioControllerFight>().playSFX(AudioControllerFight.soundsMap["item"]);
                    potionCount[1]--;

                    if (potionCount[1] == 0)
                    {
                        ItemMenu.transform.Find("Attack").GetComponent<Text>().color = Color.gray;
                    }
                    StartCoroutine(EnemyAttack());
                }
                break;

            case itemMenuState.speed:
                // Refused for enemy 3, like Run in the hero menu.
                if (potionCount[2] > 0 && currentEnemy != 3)
                {
                    upperState = state.busy;
                    HeroMenu.SetActive(false);
                    ItemMenu.SetActive(false);
                    // Tripling runChance before Run rolls it: 30 becomes 90, which succeeds on 91
                    // of the 100 possible rolls.
                    Hero.GetComponent<PlayerFightController>().runChance *= 3;
                    Camera.main.GetComponent<AudioControllerFight>().playSFX(AudioControllerFight.soundsMap["item"]);
                    potionCount[2]--;

                    if (potionCount[2] == 0)
                    {
                        ItemMenu.transform.Find("Speed").GetComponent<Text>().color = Color.gray;
                    }
                    StartCoroutine(Run());
                }
                break;

            case itemMenuState.poison:
                if (potionCount[3] > 0)
                {
                    upperState = state.busy;
                    HeroMenu.SetActive(false);
                    ItemMenu.SetActive(false);
                    Enemy.GetComponent<MonsterFightScript>().setPoisoned();
                    Camera.main.GetComponent<AudioControllerFight>().playSFX(AudioControllerFight.soundsMap["poison"]);
                    // Poison damage is applied once right away; the enemy still takes its turn
                    // afterwards unless that killed it.
                    Enemy.GetComponent<MonsterFightScript>().getPoisonHurt();
                    potionCount[3]--;

                    if (potionCount[3] == 0)
                    {
                        ItemMenu.transform.Find("Poison").GetComponent<Text>().color = Color.gray;
                    }
                    // Poison adds a 0.4 s pause before EnemyAttack, whose own health check skips
                    // the turn if the poison damage killed the enemy.
                    StartCoroutine(Poison());
                }
                break;
        }
    }

    /// <summary>
    /// Attack and Heal start their coroutines, Item switches menus, and Run is ignored for enemy
    /// index 3, leaving the hero menu open.
    /// </summary>
    private void heroMenuStateMachine()
    {
        switch (heroState)
        {
            case heroMenuState.attack:
                StartCoroutine(Attack());
                break;

            case heroMenuState.heal:
                StartCoroutine(Heal());
                break;

            case heroMenuState.item:
                upperState = state.itemMenu;
                ItemMenu.SetActive(true);
                HeroMenu.SetActive(false);
                break;

            case heroMenuState.run:
                if (GameObject.Find("Level2").GetComponent<OverworldManager>().currentEnemy != 3)
                {
                    StartCoroutine(Run());
                }
                break;
        }
    }

    private string StrikeThrough(string s)
    {
        string strike = "";
        foreach(char c in s)
        {
            strike += c + "\u0336";
        }
        return strike;
    }

    IEnumerator Poison()
    {
        yield return new WaitForSeconds(0.4f);
        StartCoroutine(EnemyAttack());
    }

    /// <summary>
    /// Sets busy again because the Run menu entry calls this directly. Random.Range(0, 100) with
    /// ints yields 0 to 99, so the test passes on runChance + 1 of 100 outcomes (runChance 30 gives
    /// 31%). On success there is no enemy turn: FightOver ends the fight after the sound has played
    /// for 0.5 s.
    /// </summary>
    IEnumerator Run()
    {
        upperState = state.busy;
        HeroMenu.SetActive(false);
        ItemMenu.SetActive(false);

        if (Random.Range(0, 100) <= Hero.GetComponent<PlayerFightController>().runChance)
        {
            Camera.main.GetComponent<AudioControllerFight>().playSFX(AudioControllerFight.soundsMap["run"]);
            yield return new WaitForSeconds(0.5f);
            FightOver();
        }
        else
        {
            StartCoroutine(EnemyAttack());
        }
        yield return null;
    }

    IEnumerator Heal()
    {
        upperState = state.busy;
        HeroMenu.SetActive(false);
        ItemMenu.SetActive(false);
        // heal() changes the controller's health before UpdateHealth reads it, so the bar animates
        // toward the new value.
        Hero.GetComponent<PlayerFightController>().heal();
        Hero.GetComponent<Animator>().SetTrigger("Heal");
        Debug.Log("Healing");
        Camera.main.GetComponent<AudioControllerFight>().playSFX(AudioControllerFight.soundsMap["magic"]);

        StartCoroutine(UpdateHealth());
        // Gives the Heal trigger time to enter its state before polling, as Attack does.
        yield return new WaitForSeconds(0.1f);

        // Waits until the animator has left the Heal state, then pauses 0.6 s before the enemy's
        // turn.
        while (Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Heal"))
        {
            yield return null;
        }


        yield return new WaitForSeconds(0.6f);
        StartCoroutine(EnemyAttack());

        yield return true;

    }

    /// <summary>
    /// Steps the bar up by 0.01 per frame until it reaches health / maxHealth (75 of 100 takes
    /// about 75 frames), then unlocks input by setting idle.
    /// </summary>
    IEnumerator FillHealth()
    {
        upperState = state.filling;
        while (healthBar.fillAmount < health/maxHealth)
        {
            healthBar.fillAmount += .01f;
            yield return null;
        }
        upperState = state.idle;
    }

    /// <summary>
    /// Moves the bar one 0.01 step per frame toward the hero's current health fraction, up or down.
    /// </summary>
    IEnumerator UpdateHealth()
    {
        // A newer update takes the bar over, so two never step it in opposite directions.
        int update = ++healthUpdates;
        health = Hero.GetComponent<PlayerFightController>().health;
        float fill = health / maxHealth;

        // Rounds the target to two decimals so the 0.01 steps can hit it exactly, as the != loop
        // test needs: 37 of 120 is 0.3083, which becomes 0.31, reached from 1.0 in 69 frames.
        fill = Mathf.Round(fill * 100f) / 100f;
        int dir = 1;

        if(fill < healthBar.fillAmount)
        {
            dir *= -1;
        }

        // Stops as soon as another UpdateHealth has raised healthUpdates, leaving the bar to that
        // newer run.
        while (healthBar.fillAmount != fill && update == healthUpdates)
        {
            healthBar.fillAmount += .01f*dir;
            // Re-rounding after each step keeps the float on the 0.01 grid, so accumulated error
            // cannot make the bar skip past the target.
            healthBar.fillAmount = Mathf.Round(healthBar.fillAmount * 100f) / 100f;
            yield return null;
        }

    }

    IEnumerator Attack()
    {
        upperState = state.busy;
        HeroMenu.SetActive(false);
        ItemMenu.SetActive(false);
        // The hero's position is saved here and restored after the swing, so the attack
        // animation's movement does not shift the hero.
        Vector3 prevPos = Hero.transform.position;
        Hero.GetComponent<Animator>().SetTrigger("Fight");
        // The short wait lets the Fight trigger start its transition before the state checks
        // begin.
        yield return new WaitForSeconds(0.1f);

        // Damage lands when the animator reaches SwordThrust, timing the hit to the animation.
        while (!Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SwordThrust"))
        {
            yield return null;
        }
        //HitEnemy
        Enemy.GetComponent<MonsterFightScript>().getHurt(Hero.GetComponent<PlayerFightController>().attack);
        Camera.main.GetComponent<AudioControllerFight>().playSFX(AudioControllerFight.soundsMap["hit"]);

        while (!Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SwordHold"))
        {
            yield return null;
        }
        Hero.transform.position = prevPos;

        // The enemy takes its turn only if an object named "BlobMonster" exists and the enemy is
        // still alive; otherwise upperState stays busy and no turn follows.
        if (GameObject.Find("BlobMonster") != null && Enemy.GetComponent<MonsterFightScript>().health > 0)
        {

            StartCoroutine(EnemyAttack());
        }
    }
  
    /// <summary>
    /// The enemy's turn: a lunge of just over 25 units to the right, the hit on the hero, a retreat
    /// of just over 25 units, then the check for the hero's death.
    /// </summary>
    IEnumerator EnemyAttack()
    {
        yield return new WaitForSeconds(0.8f);
        // A dead enemy, killed by poison meanwhile, takes no turn; its death set busy and started
        // Victory.
        if (Enemy.GetComponent<MonsterFightScript>().health <= 0)
        {
            yield break;
        }

        Vector3 targetPos = new Vector3(Enemy.transform.position.x + 25, Enemy.transform.position.y, Enemy.transform.position.z);
        while (Enemy.transform.position.x <= targetPos.x)
        {
            // The target is always 50 units ahead, so MoveTowards moves a full 150 * deltaTime
            // each frame until x passes the mark.
            Enemy.transform.position = Vector3.MoveTowards(Enemy.transform.position, Enemy.transform.position + new Vector3(50, 0, 0), 150 * Time.deltaTime);
            yield return null;
        }

        Hero.GetComponent<Animator>().SetTrigger("Hurt");

        yield return new WaitForSeconds(0.35f);
        //hitplayer
        Camera.main.GetComponent<AudioControllerFight>().playSFX(AudioControllerFight.soundsMap["hurt"]);

        // The damage waits until the Hurt animation state is active.
        while (!Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hurt"))
        {
            yield return null;
        }

        Hero.GetComponent<PlayerFightController>().getHurt(Enemy.GetComponent<MonsterFightScript>().attack);
        StartCoroutine(UpdateHealth());
        yield return new WaitForSeconds(0.2f);

        // The return mark is measured from where the lunge stopped, which may be slightly past
        // +25, not from the starting position.
        targetPos = new Vector3(Enemy.transform.position.x + (-25), Enemy.transform.position.y, Enemy.transform.position.z);
        while (Enemy.transform.position.x >= targetPos.x)
        {
            Enemy.transform.position = Vector3.MoveTowards(Enemy.transform.position, Enemy.transform.position + new Vector3(-50, 0, 0), 150 * Time.deltaTime);
            yield return null;
        }
        yield return new WaitForSeconds(0.3f);
        // If the hero has died, upperState is left at busy, so input stays locked while the Dead
        // animation and the Lose coroutine play; otherwise the next turn opens at idle.
        if (Hero.GetComponent<PlayerFightController>().health <= 0)
        {
            Hero.GetComponent<Animator>().SetTrigger("Dead");
            StartCoroutine(Camera.main.GetComponent<AudioControllerFight>().Lose(AudioControllerFight.soundsMap["dead"]));
        }
        else
        {
            upperState = state.idle;
        }
    }

    /// <summary>
    /// Writes the hero's remaining health and the potion array back to the OverworldManager, then
    /// starts an asynchronous unload of the "TurnBasedFight" scene.
    /// </summary>
    public void FightOver()
    {
        Debug.Log("fightover");
        GameObject.Find("Level2").GetComponent<OverworldManager>().health = Hero.GetComponent<PlayerFightController>().health;
        GameObject.Find("Level2").GetComponent<OverworldManager>().potionCount = potionCount;

        SceneManager.UnloadSceneAsync(SceneManager.GetSceneByName("TurnBasedFight"));
    }

    /// <summary>
    /// Shows the defeat panel.
    /// </summary>
    public void loseSign()
    {
        dead.SetActive(true);
    }

    /// <summary>
    /// Shows the victory panel.
    /// </summary>
    public void victorySign()
    {
        Debug.Log("victory");
        victory.SetActive(true);
    }
}
