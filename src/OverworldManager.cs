/*
 * Holds the overworld state that other scripts read: the player's health, the current enemy index
 * and per-enemy stats in four-slot arrays. fightScene loads TurnBasedFight additively and, once it
 * has loaded, deactivates every child. Update reactivates them every frame in which the fight
 * scene is not loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OverworldManager : MonoBehaviour
{
    public int health;
    public int currentEnemy;
    public RuntimeAnimatorController boss;
    public int[] potionCount = new int[4];
    public int[] enemyHealth = new int[4];
    public int[] enemyDefense = new int[4];
    public int[] enemyAttack = new int[4];
    public Sprite[] enemySprite = new Sprite[4];
    public Sprite[] enemyHitSprite = new Sprite[4];
    public Sprite[] background = new Sprite[4];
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
        // Because this runs every frame, the children come back as soon as TurnBasedFight unloads.
        // It also keeps them active while the scene is still loading.
        if (!SceneManager.GetSceneByName("TurnBasedFight").isLoaded) {
            toggleChildren(true);
        }
    }

    public void fightScene() {
        SceneManager.LoadScene("TurnBasedFight", LoadSceneMode.Additive);
        StartCoroutine(KillAll());
    }

    void toggleChildren(bool toggle) {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(toggle);
        }
    }

    IEnumerator KillAll() {
        // An additive LoadScene completes on a later frame, so the children are hidden only once
        // isLoaded turns true.
        while (!SceneManager.GetSceneByName("TurnBasedFight").isLoaded) {
            yield return null;
        }
        toggleChildren(false);
    }
}
