/*
 * Holds the fight stats of the player in turn-based battles and slides the player sideways while
 * the animator is in its GoLeft or GoRight states. At start, health is loaded from the
 * OverworldManager on the Level2 object, and all stats grow with that manager's currentEnemy.
 */
using UnityEngine;

public class PlayerFightController : MonoBehaviour
{
    private Animator anim;
    public int maxHealth;
    public int health;
    public int attack;
    public int defense;
    public int healmax;
    public int healmin;
    public int runChance;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        health = GameObject.Find("Level2").GetComponent<OverworldManager>().health;
        // With currentEnemy 2, this adds 10 health, 20 maxHealth, 10 attack and 6 defense on top
        // of the base values.
        health += GameObject.Find("Level2").GetComponent<OverworldManager>().currentEnemy * 5;
        maxHealth += GameObject.Find("Level2").GetComponent<OverworldManager>().currentEnemy * 10;
        attack += GameObject.Find("Level2").GetComponent<OverworldManager>().currentEnemy * 5;
        defense += GameObject.Find("Level2").GetComponent<OverworldManager>().currentEnemy * 3;
    }

    // Update is called once per frame
    void Update()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("GoLeft"))
        {
            transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(-200f, 0, 0), 50 * Time.deltaTime);
        } else if (anim.GetCurrentAnimatorStateInfo(0).IsName("GoRight"))
        {
            transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(200, 0, 0), 50 * Time.deltaTime);
        }
    }

    //take damage
    public void getHurt(int damage)
    {
        // Random.Range with ints excludes its top value, so a damage of 10 becomes 5 to 14.
        damage += Random.Range(-damage / 2, damage / 2);
        if (damage > defense)
        {
            // Only damage above defense counts: 12 against defense 3 removes 9, and anything at or
            // below defense removes nothing.
            health -= damage - defense;
        }
        if (health <= 0)
        {
            health = 0;
        }
    }

    //Heal function
    public void heal()
    {
        // Heals a percentage of maxHealth: healmin 20, healmax 50 and maxHealth 100 restore 20 to
        // 49 health, capped at maxHealth.
        health += (int)(Random.Range(healmin, healmax) * maxHealth / 100f);
        if (health >= maxHealth)
        {
            health = maxHealth;
        }
    }

    //Heal to full
    public void healFull()
    {
        health = maxHealth;
    }
}
