/*
 * Moves an enemy around a square loop of up, right, down and left legs, turning every delay
 * seconds and moving by Translate each frame. A single hurt call kills it and leaves behind a
 * particle effect at its position. Touching a collider tagged Player calls that player's hurt with
 * this enemy's damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RedMonster : MonoBehaviour
{
    //Variables
    public float horizontal;
    public float vertical;
    private float horizontalSpeed;
    private float verticalSpeed;
    private int direction;
    public float delay;
    /// <summary>
    /// Starts at one, so the first sword hit destroys the monster.
    /// </summary>
    private int health = 1;
    public float damage;
    public GameObject particles;

    //Set up variables and start the patrol pattern
    void Start()
    {
        direction = 0;
        horizontalSpeed = 0;
        // Direction 0 is the first leg, moving at the vertical speed.
        verticalSpeed = vertical;
        StartCoroutine(directionChanger());
    }

    //Periodically changes direction
    IEnumerator directionChanger()
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            changeDirection();
            // Passes the new leg number, 0 to 3, to the animator after each turn so the sprite
            // faces the way it moves.
            GetComponent<Animator>().SetInteger("Direction", direction);
        }
    }

    //Lose hp
    public void hurt()
    {
        health -= 1;
        if (health <= 0) {
            // The particle object is moved to the monster, detached so it survives Destroy, and
            // switched on, and then a copy of it is also created.
            particles.transform.position = transform.position;
            particles.transform.SetParent(null);
            particles.SetActive(true);
            Instantiate(particles);
            Destroy(gameObject);
        }
    }

    //Always be watning
    void Update()
    {
        transform.Translate(new Vector2(horizontalSpeed * Time.deltaTime, verticalSpeed * Time.deltaTime));
    }

    IEnumerator particlePls()
    {
        yield return null;
    }

    //used to change directions
    void changeDirection()
    {
        // Cycles 0, 1, 2, 3, 0: up, right, down, left, so the monster traces a loop of legs
        // lasting delay seconds each.
        direction = (direction + 1) % 4;
        if (direction == 0)
        {
            horizontalSpeed = 0;
            verticalSpeed = vertical;
        }
        else if (direction == 1)
        {
            horizontalSpeed = horizontal;
            verticalSpeed = 0;
        }
        else if (direction == 2)
        {
            horizontalSpeed = 0;
            verticalSpeed = -vertical;
        }
        else if (direction == 3)
        {
            horizontalSpeed = -horizontal;
            verticalSpeed = 0;
        }
    }

    //damages the player on enter
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // Damages whichever object carries the Player tag, found by tag search.
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().hurt(damage);
        }
    }
}
