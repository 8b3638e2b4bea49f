using UnityEngine;

public class CheckPointScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D (Collider2D collision) {
        if (collision.tag == "Player") {
            // Only the player advances the enemy index, triggers the encounter and uses up the
            // checkpoint.
            GameObject.Find("Level2").GetComponent<OverworldManager>().currentEnemy++;
            GameObject.Find("Player_Overworld").GetComponent<PlayerControllerOverworld>().encounter();
            Destroy(gameObject);
        }
    }
}
