/*
 * Starts two independent coroutines. One fills the health bar from empty to 75 of 100. The other
 * fires the player Animator's Fight, Victory, Hurt and Dead triggers five seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class HealthDecrease : MonoBehaviour
{
    public Image healthBar;
    int health;
    bool filling;
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        healthBar.fillAmount = 0;
        health = 75;
        filling = false;
        StartCoroutine(Animate());
        StartCoroutine(FillHealth());
    }

    IEnumerator FillHealth() {
        filling = true;
        // The fill grows by 0.01 per frame until it reaches health / 100, which is about 75 frames
        // for 75. The float cast prevents integer division, which would give 0.
        while (healthBar.fillAmount < (float)health / 100) {
            healthBar.fillAmount += 0.01f;
            yield return null;
        }
        filling = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator Animate() {
        yield return new WaitForSeconds(5f);
        player.GetComponent<Animator>().SetTrigger("Fight");
        yield return new WaitForSeconds(5f);
        player.GetComponent<Animator>().SetTrigger("Victory");
        yield return new WaitForSeconds(5f);
        player.GetComponent<Animator>().SetTrigger("Hurt");
        yield return new WaitForSeconds(5f);
        player.GetComponent<Animator>().SetTrigger("Dead");
        yield return new WaitForSeconds(5f);
    }
}
