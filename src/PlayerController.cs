/*
 * Moves the player according to a movement mode held in movementState, which Update reads each
 * frame to choose one input handler: right only, left and right, four-way walking, four-way
 * walking with a sword, a knockback after damage, or disabled. Taking damage either ends the game
 * or starts a knockback and a blinking spell of invincibility. Opening a chest freezes the player,
 * and a coroutine later picks the next mode from firstMovement and equipped. Sword swings also
 * freeze the player until a short coroutine hands control back to fight movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Controls the player's movement and allows him to get hurt
public class PlayerController : MonoBehaviour
{
    //Variabels
    private bool invincible = false;
    /// <summary>
    /// Facing direction as a unit vector. It is updated by every walking handler and is used as the
    /// ray direction for sword hits and chest checks, and to push knockback the opposite way.
    /// </summary>
    private Vector2 direction = new Vector2(1,0);
    public Sprite deadSprite;
    public float maxSpeed;
    public float smoothSpeed;
    private float step;
    private Vector3 targetPosition;
    private Sprite prevSprite;
    public float health = 1;
    public Sprite crySprite;
    public float invincibleTime;
    public enum movementStates {rightOnly, leftRight, basicMovement, fightMovement, rebound, disabled}
    private float vertical;
    private float horizontal;
    public Sprite achievementSprite;
    public bool equipped = false;
    /// <summary>
    /// Starts in rightOnly; other code changes it only through the handlers, the coroutines and
    /// hurt.
    /// </summary>
    public movementStates movementState = movementStates.rightOnly;
    private Animator anim;
    /// <summary>
    /// Decides in Delay whether the first chest opened unlocks only left and right movement, or the
    /// full mode chosen by equipped.
    /// </summary>
    public bool firstMovement = true;

    //Set up some variables
    private void Start()
    {
        anim = GetComponent<Animator>();
        step = smoothSpeed * Time.deltaTime;
        Debug.Log("alive");
    }

    //If not invincible, take damage and become invincible
    public void hurt(float damage)
    {
        if (!invincible)
        {
            health -= damage;
            if (health <= 0)
            {
                // The camera is detached first, since it may be parented to the player, which is
                // destroyed at the end of this branch.
                Camera.main.transform.SetParent(null);
                GameObject newObj = new GameObject
                {
                    transform = { position = gameObject.transform.position }
                };
                newObj.AddComponent<SpriteRenderer>();
                newObj.GetComponent<SpriteRenderer>().sprite = deadSprite;
                newObj.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
                GameObject.Find("GameController").GetComponent<MainScript>().gameOver();
                Destroy(gameObject);
            }
            else
            {
                invincible = true;
                // Switching to rebound makes Update call reboundMovement instead of a walking
                // handler until the knockback dies out.
                movementState = movementStates.rebound;
                // The point 0.3 to 0.4 units behind the facing direction; facing (1,0) with a roll
                // of 0.35 gives an offset of (-0.35, 0, 0).
                targetPosition = transform.position + new Vector3(-Random.Range(0.3f, 0.4f) * direction.x, -Random.Range(0.3f, 0.4f) * direction.y, 0);
                // The animator is paused while the cry sprite shows; reboundMovement restores the
                // saved sprite and turns the animator back on.
                anim.enabled = false;
                prevSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
                gameObject.GetComponent<SpriteRenderer>().sprite = crySprite;
                // This velocity would cover the offset in invincibleTime, for example -0.35 / 0.5
                // = -0.7 units per second. reboundMovement then damps it every frame, so the
                // player travels less than the full offset.
                GetComponent<Rigidbody2D>().velocity = (targetPosition - transform.position) / invincibleTime;
                // The fade runs six passes of invincibleTime each, and invincible stays true until
                // it finishes, so the player cannot be hurt again for about six times
                // invincibleTime.
                StartCoroutine(FadeTo(GetComponent<Renderer>().material, 0.0f, invincibleTime));
            }
        }
    }

    //rebound to be called when taking damage
    private void reboundMovement()
    {
        //slow down the rebound
        GetComponent<Rigidbody2D>().velocity *= 0.8f;
        // Losing 20 percent a frame, a speed of 0.7 falls under 0.001 after about 30 frames. Then
        // the knockback ends and control always returns to fightMovement, whatever mode was active
        // before the hit.
        if (GetComponent<Rigidbody2D>().velocity.magnitude <= 0.001f)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            gameObject.GetComponent<SpriteRenderer>().sprite = prevSprite;
            anim.enabled = true;
            movementState = movementStates.fightMovement;
        }
    }

    //Used by update, control the fight level movement
    private void fightMovement()
    {
        //Player movement
        if (Input.GetKey(KeyCode.W)) {
            // The key only picks the axis and animation; the signed Vertical axis value gives the
            // distance and its sign, so S moves down through a negative axis value.
            direction = new Vector2(0, 1);
            anim.enabled = true;
            anim.SetInteger("walkState", 0);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(0, Time.deltaTime * vertical * maxSpeed, 0));
            Camera.main.GetComponent<AudioController>().walk();
        }
        else if (Input.GetKey(KeyCode.S))
        {
            direction = new Vector2(0, -1);
            anim.enabled = true;
            anim.SetInteger("walkState", 3);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(0, Time.deltaTime * vertical * maxSpeed, 0));
            Camera.main.GetComponent<AudioController>().walk();
        }
        else if (Input.GetKey(KeyCode.D))
        {
            direction = new Vector2(1, 0);
            anim.enabled = true;
            anim.SetInteger("walkState", 1);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(Time.deltaTime * horizontal * maxSpeed, 0, 0));
            Camera.main.GetComponent<AudioController>().walk();
        }
        else if (Input.GetKey(KeyCode.A))
        {
            direction = new Vector2(-1, 0);
            anim.enabled = true;
            anim.SetInteger("walkState", 2);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(Time.deltaTime * horizontal * maxSpeed, 0, 0));
            Camera.main.GetComponent<AudioController>().walk();
        }
        else
        {

            Camera.main.GetComponent<AudioController>().stopWalking();
            anim.enabled = false;
        }

        // The attack runs on any frame J is held, even while walking. It leaves the player
        // disabled, so it cannot repeat until swordThrust restores fightMovement.
        if (Input.GetKey(KeyCode.J))
        {
            // Reach is 0.12 units along the facing direction. Every enemy on the ray is hurt, but
            // the loop stops at the first bush tilemap it meets.
            foreach (RaycastHit2D hit in Physics2D.RaycastAll(transform.position, direction, 0.12f))
            {
                Debug.Log(hit.collider.name);
                if (hit.collider.name == "Bushes") {
                    var bushes = hit.collider.GetComponent<UnityEngine.Tilemaps.Tilemap>();
                    Debug.Log("bush hit");
                    // The cell just in front of the player is cleared from the bush tilemap, which
                    // removes one bush tile per swing.
                    var pos = bushes.WorldToCell(transform.position + new Vector3(direction.x * 0.1f, direction.y * 0.12f));
                    Debug.Log("location:" + pos);
                    Camera.main.GetComponent<AudioController>().playSFX(AudioController.soundsMap["bush"]);
                    bushes.SetTile(pos, null);
                    break;
                }else if (hit.collider.tag == "Enemy")
                {
                    hit.collider.GetComponent<RedMonster>().hurt();
                    Camera.main.GetComponent<AudioController>().playSFX(AudioController.soundsMap["monster"]);
                }
            }
            anim.enabled = true;
            anim.SetBool("attack", true);
            movementState = movementStates.disabled;
            StartCoroutine(swordThrust());
        }
    }

    /// <summary>
    /// Same four-way walking as fightMovement, without the sword attack.
    /// </summary>
    private void basicMovement()
    {
        //Player movement
        if (Input.GetKey(KeyCode.W))
        {
            direction = new Vector2(0, 1);
            anim.enabled = true;
            anim.SetInteger("walkState", 0);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(0, Time.deltaTime * vertical * maxSpeed, 0));
            Camera.main.GetComponent<AudioController>().walk();
        }
        else if (Input.GetKey(KeyCode.S))
        {
            direction = new Vector2(0, -1);
            anim.enabled = true;
            anim.SetInteger("walkState", 3);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(0, Time.deltaTime * vertical * maxSpeed, 0));
            Camera.main.GetComponent<AudioController>().walk();
        }
        else if (Input.GetKey(KeyCode.D))
        {
            direction = new Vector2(1, 0);
            anim.enabled = true;
            anim.SetInteger("walkState", 1);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(Time.deltaTime * horizontal * maxSpeed, 0, 0));
            Camera.main.GetComponent<AudioController>().walk();
        }
        else if (Input.GetKey(KeyCode.A))
        {
            direction = new Vector2(-1, 0);
            anim.enabled = true;
            anim.SetInteger("walkState", 2);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(Time.deltaTime * horizontal * maxSpeed, 0, 0));
            Camera.main.GetComponent<AudioController>().walk();
        }
        else
        {
            Camera.main.GetComponent<AudioController>().stopWalking();
            anim.enabled = false;
        }
    }

    //Allows right movement only
    private void rightMovement()
    {
        //Player movement
        if (Input.GetKey(KeyCode.D))
        {
            direction = new Vector2(1, 0);
            anim.enabled = true;
            anim.SetInteger("walkState", 1);
            // The signed Horizontal axis times maxSpeed sets the step, so holding D with a
            // negative axis value would still move left.
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(Time.deltaTime * horizontal * maxSpeed, 0, 0)); ;
        }
        else
        {
            anim.enabled = false;
        }
    }

    //allows only left and right movement
    private void leftRightMovement()
    {
        //Player movement
        if (Input.GetKey(KeyCode.D)) {
            direction = new Vector2(1, 0);
            anim.enabled = true;
            anim.SetInteger("walkState", 1);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(Time.deltaTime * horizontal * maxSpeed, 0, 0));
        } else if (Input.GetKey(KeyCode.A))
        {
            direction = new Vector2(-1, 0);
            anim.enabled = true;
            anim.SetInteger("walkState", 2);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(Time.deltaTime * horizontal * maxSpeed, 0, 0));
        }
        else
        {
            anim.enabled = false;
        }
    }

    //Update the movement
    private void Update()
    {
        vertical = Input.GetAxis("Vertical");
        horizontal = Input.GetAxis("Horizontal");
        // Each mode calls one handler per frame. Disabled reads no input and leaves the animator
        // as it was, which freezes the player during chests, sword swings and after death effects.
        switch (movementState) {
            case movementStates.rebound:
                reboundMovement();
                break;
            case movementStates.rightOnly:
                rightMovement();
                break;
            case movementStates.leftRight:
                leftRightMovement();
                break;
            case movementStates.basicMovement:
                basicMovement();
                break;
            case movementStates.fightMovement:
                fightMovement();
                break;
            case movementStates.disabled:
                break;
        }
        // Interacting is checked after the handler has run, so a ray may use a direction the
        // handler changed this same frame. It is skipped while disabled, so an opened chest cannot
        // be triggered again during its delay.
        if (Input.GetKey(KeyCode.E) && movementState != movementStates.disabled)
        {
            foreach (RaycastHit2D hit in Physics2D.RaycastAll(transform.position, direction, 0.06f))
            {
                Debug.Log(hit.collider.name);
                if (hit.collider.tag == "Chest")
                {
                    anim.enabled = false;
                    movementState = movementStates.disabled;
                    gameObject.GetComponent<SpriteRenderer>().sprite = achievementSprite;
                    hit.collider.GetComponent<ChestController>().activate();
                    // Clears a knockback cut short here, as reboundMovement no longer runs.
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    // After 1.2 seconds Delay picks the next mode, so each chest can unlock more
                    // movement.
                    StartCoroutine(Delay(1.2f));
                }
            }
        }
    }

    //Allows player to start moving again after swinging sword
    private IEnumerator swordThrust()
    {
        yield return new WaitForSeconds(0.25f);
        anim.SetBool("attack", false);
        // The same wait always returns to fightMovement. Zeroing the velocity stops any drift left
        // by a knockback the swing cut short.
        movementState = movementStates.fightMovement;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    //Allows the player to move after some time
    IEnumerator Delay(float time)
    {
        yield return new WaitForSeconds(time);
        // The first chest gives leftRight. After that, chests give basicMovement, or fightMovement
        // once equipped is true.
        if (firstMovement)
        {
            movementState = movementStates.leftRight;
            firstMovement = false;
        }
        else if (!equipped)
        {
            movementState = movementStates.basicMovement;
        }
        else
        {
            movementState = movementStates.fightMovement;
        }
    }

    //To make it an invincibility frame
    IEnumerator FadeTo(Material material, float targetOpacity, float duration)
    {
        Color color = material.color;
        float startOpacity = color.a;

        // fade out and back in three times
        for (int i = 0; i < 6; i++)
        {

            // fade
            float t = 0;
            while (t < duration)
            {

                t += Time.deltaTime;
                // Clamping keeps the last frame of a pass from going past the target when t passes
                // duration.
                float blend = Mathf.Clamp01(t / duration);
                color.a = Mathf.Lerp(startOpacity, targetOpacity, blend);
                material.color = color;

                yield return null;
            }

            // update opacity variables
            targetOpacity = (targetOpacity + 1) % 2;
            startOpacity = color.a;
        }
        // Invincibility ends only after all six passes, so the length of the invincible spell is
        // set by invincibleTime.
        invincible = false;
    }
}
