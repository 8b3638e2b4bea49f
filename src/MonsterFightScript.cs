/*
 * Tracks an enemy's health during a fight. getHurt randomizes the incoming damage, subtracts
 * defense, then runs a coroutine that flashes the hit sprite, shows a damage marker and applies
 * poison once setPoisoned has been called. PoisonHurt applies only the poison tick. In either
 * path, health at or below 0 hides the sprite, sets the hero panel busy and starts the victory
 * sequence on the camera's AudioControllerFight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterFightScript : MonoBehaviour
{
    public Sprite hitSprite;
    public int health;
    public int attack;
    public int defense;
    public GameObject hitMarker;
    public Color[] markerColours;
    public float markerKillTime;
    bool isPoisoned;
    // Start is called before the first frame update
    void Start()
    {
        isPoisoned = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void getPoisonHurt() {
        StartCoroutine(PoisonHurt());
    }
    public void getHurt(int damage) {
        // The int Random.Range excludes its upper bound. Damage 10 becomes 5 to 14, and damage 7
        // becomes 4 to 9.
        damage += Random.Range(-damage / 2, damage / 2);
        GetComponent<Animator>().SetTrigger("hurt");
        // Damage at or below defense still plays the flash and shows a 0 marker.
        if (damage > defense) {
            StartCoroutine(Hurt(damage - defense));
        } else {
            StartCoroutine(Hurt(0));
        }
    }

    public void setPoisoned() {
        isPoisoned = true;
    }

    IEnumerator PoisonHurt() {
        Sprite prevSprite = GetComponent<SpriteRenderer>().sprite;
        if (isPoisoned) {
            // Poison takes 0 to 3 health, shown with a shorter double flash.
            int poison = Random.Range(0, 4);
            health -= poison;
            for (int i = 0; i < 2; i++) {
                GetComponent<SpriteRenderer>().sprite = hitSprite;
                yield return new WaitForSeconds(0.025f);
                GetComponent<SpriteRenderer>().sprite = prevSprite;
                yield return new WaitForSeconds(0.05f);
            }
            HitNow(poison);
            
        }
        // This check runs whether or not poison was applied.
        if (health <= 0) {
            GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("HeroPanel").GetComponent<PanelScript>().upperState = PanelScript.state.busy;
            StartCoroutine(Camera.main.GetComponent<AudioControllerFight>().Victory(AudioControllerFight.soundsMap["victory"]));
        }
    }

    IEnumerator Hurt(int damage) {
        // Health drops before the flash, so the final check sees both the hit and any poison.
        health -= damage;
        Sprite prevSprite = GetComponent<SpriteRenderer>().sprite;
        for (int i = 0; i < 4; i++) {
            GetComponent<SpriteRenderer>().sprite = hitSprite;
            yield return new WaitForSeconds(0.05f);
            GetComponent<SpriteRenderer>().sprite = prevSprite;
            yield return new WaitForSeconds(0.1f);
        }
        HitNow(damage);
        // The pause keeps the poison marker from appearing together with the hit marker.
        yield return new WaitForSeconds(0.2f);
        if (isPoisoned) {
            int poison = Random.Range(0, 4);
            health -= poison;
            for (int i = 0; i < 2; i++) {
                GetComponent<SpriteRenderer>().sprite = hitSprite;
                yield return new WaitForSeconds(0.025f);
                GetComponent<SpriteRenderer>().sprite = prevSprite;
                yield return new WaitForSeconds(0.05f);
            }
            HitNow(poison);
            
        }
        if (health <= 0) {
            GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("HeroPanel").GetComponent<PanelScript>().upperState = PanelScript.state.busy;
            StartCoroutine(Camera.main.GetComponent<AudioControllerFight>().Victory(AudioControllerFight.soundsMap["victory"]));
        }
    }

    public void HitNow(int damage) {
        GameObject Marker = Instantiate(hitMarker, transform.position, Quaternion.identity);

        // The Damage rect is anchored at the monster's viewport position, from 0 to 1 on each
        // axis, so the number appears over the monster at any screen size.
        Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(transform.position);
        
        Marker.transform.Find("Damage").GetComponent<RectTransform>().anchorMin = ViewportPosition;
        Marker.transform.Find("Damage").GetComponent<RectTransform>().anchorMax = ViewportPosition;
        Marker.SetActive(true);

        Marker.GetComponent<DamageMarkerController>().setTextandMove(damage.ToString(), markerColours[Random.Range(0, markerColours.Length)]);

        // Each marker removes itself after markerKillTime seconds.
        Destroy(Marker.gameObject, markerKillTime);
    }
}
