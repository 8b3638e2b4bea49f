/*
 * Counts achievements reported by chests and unlocks features at fixed counts: effects at 3, a
 * camera parented to the player at 4, an item plus equipping at 5, and music at 6. Found stars and
 * the fifth achievement show a copy of an object above the player for 1.2 seconds. Escape loads
 * the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainScript : MonoBehaviour
{
    int achievementCount;
    public GameObject cam;
    public GameObject player;
    public GameObject[] items;
    public GameObject star;
    int itemCount;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape)) {
            SceneManager.LoadScene("MainMenu");
        }
    }

    public void newAchievement() {
        // Pre-increment makes the first achievement case 1. Counts 1, 2 and above 6 change
        // nothing.
        switch (++achievementCount) {
            case 3:
                cam.GetComponent<AudioController>().enableSFX();
                break;
            case 4:
                cam.GetComponent<CamController>().changeMode(CamController.modes.ChildFollow);
                break;
            case 5:
                StartCoroutine(ItemUnlock(items[itemCount++]));
                player.GetComponent<PlayerController>().equipped = true;
                break;
            case 6:
                cam.GetComponent<AudioController>().enableMusic();
                // Music must be enabled before playMusic, because playMusic checks that flag.
                cam.GetComponent<AudioController>().playMusic();
                break;
        }
    }

    public void foundStar() {
        StartCoroutine(ItemUnlock(star));
    }

    IEnumerator ItemUnlock(GameObject item) {
        // The position is set on the passed object before Instantiate, so the copy spawns above
        // the player, raised by the player's height plus half the item's height.
        item.transform.position = player.transform.position + new Vector3(0f, player.GetComponent<SpriteRenderer>().bounds.size.y + item.GetComponent<SpriteRenderer>().bounds.size.y / 2, 0f);
        item = GameObject.Instantiate(item);
        Debug.Log("created item");
        yield return new WaitForSeconds(1.2f);
        Destroy(item);
        Debug.Log("destroyed item");
    }

    public void gameOver() {
        StartCoroutine(GameOver());
    }

    public IEnumerator GameOver() {
        yield return new WaitForSeconds(3.0f);
        SceneManager.LoadScene("MainMenu");
    }
}
