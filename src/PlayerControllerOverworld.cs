using UnityEngine;

public class PlayerControllerOverworld : MonoBehaviour
{
    public float speed;
    private Animator anim;
    public int minDistance;
    public int maxDistance;
    public int distance;
    public bool canMove;

    // Start is called before the first frame update
    void Start()
    {
        canMove = true;
        distance = 0;
        anim = GetComponent<Animator>();
        anim.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        int prevDistance = distance;
        if (canMove){
            basicMovement();
        }
        // Rolled only on a step that brings distance to a multiple of 10, and fires when distance
        // is above a roll in [minDistance, maxDistance). An encounter becomes likelier as
        // distance grows past minDistance.
        if (distance > prevDistance && Random.Range(minDistance, maxDistance) < distance && (distance % 10) == 0)
        {
            encounter();
        }
    }

    public void encounter()
    {
        // Reset the counter and freeze movement; canMove stays false until something else sets it.
        distance = 0;
        canMove = false;
        anim.enabled = false;
        Camera.main.GetComponent<AudioControllerOverworld>().encounter();
    }

    private void basicMovement()
    {
        //Player movement
        if (Input.GetKey(KeyCode.W))
        {
            // distance counts frames with a direction key held, not units travelled.
            distance += 1;
            anim.enabled = true;
            anim.SetInteger("walkState", 0);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(0, Time.deltaTime * speed, 0));
        }
        else if (Input.GetKey(KeyCode.S))
        {
            distance += 1;
            anim.enabled = true;
            anim.SetInteger("walkState", 3);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(0, -Time.deltaTime * speed, 0));
        }
        else if (Input.GetKey(KeyCode.D))
        {
            distance += 1;
            anim.enabled = true;
            anim.SetInteger("walkState", 1);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(Time.deltaTime * speed, 0, 0));
        }
        else if (Input.GetKey(KeyCode.A))
        {
            distance += 1;
            anim.enabled = true;
            anim.SetInteger("walkState", 2);
            GetComponent<Rigidbody2D>().MovePosition(gameObject.transform.position + new Vector3(-Time.deltaTime * speed, 0, 0));
        }
        else
        {
            anim.enabled = false;
        }
    }
}
