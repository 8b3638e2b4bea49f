/*
 * Drives the fight scene's audio and how the fight ends. Start plays the music and fills the
 * static soundsMap, which MonsterFightScript reads to get the victory clip. Victory and Lose
 * replace the music with a one-shot clip and wait for it to finish. Victory then tells the hero
 * panel the fight is over, or loads the main menu after the last enemy. Lose swaps the fight
 * objects for the lose scene. Escape returns to the main menu at any time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioControllerFight : MonoBehaviour
{

    public AudioSource musicSource;
    public AudioSource sfxSource;
    [Serializable]
    public struct audioDict {
        public string name;
        public AudioClip clip;
    }

    public audioDict[] sounds;
    public static Dictionary<string, AudioClip> soundsMap;
    public GameObject FightScene;
    public GameObject Fighters;
    public GameObject LoseScene;

    // Start is called before the first frame update
    
    void Start()
    {
        musicSource.Play();
        sfxSource.volume = 1.0f;
        musicSource.volume = 0.8f;

        soundsMap = new Dictionary<string, AudioClip>();
        foreach (audioDict sound in sounds) {
            soundsMap.Add(sound.name, sound.clip);
        }

        foreach (KeyValuePair<string, AudioClip> sounds in soundsMap)
        {
            Debug.Log(sounds.Key+"   "+sounds.Value);
        }
    }

    public void playSFX(AudioClip clip) {
        sfxSource.clip = clip;
        sfxSource.Play();
    }
    
    public IEnumerator Victory (AudioClip clip) {
        GameObject.Find("HeroPanel").GetComponent<PanelScript>().victorySign();
        Debug.Log("win");
        // Enemy index 3 is treated as the final one. Its clip is looked up by name and overrides
        // the passed clip, and the fight ends in MainMenu instead of FightOver.
        if (GameObject.Find("Level2").GetComponent<OverworldManager>().currentEnemy == 3) {
            clip = soundsMap["victory_final"];
        }
        musicSource.Stop();
        // Turning looping off lets the WaitWhile below end, because a looping source keeps
        // isPlaying true.
        musicSource.loop = false;
        musicSource.clip = clip;
        musicSource.volume = 1.0f;
        musicSource.time = 0.0f;
        musicSource.Play();
        Debug.Log("wait");
        yield return new WaitWhile(() => musicSource.isPlaying);
        Debug.Log("donewait");
        if (GameObject.Find("Level2").GetComponent<OverworldManager>().currentEnemy != 3) {
            GameObject.Find("HeroPanel").GetComponent<PanelScript>().FightOver();
        } else {
            SceneManager.LoadScene("MainMenu");
        }
    }

    public IEnumerator Lose(AudioClip clip) {
        GameObject.Find("HeroPanel").GetComponent<PanelScript>().loseSign();
        musicSource.Stop();
        musicSource.loop = false;
        musicSource.clip = clip;
        musicSource.volume = 1.0f;
        musicSource.time = 0.0f;
        musicSource.Play();
        yield return new WaitWhile(() => musicSource.isPlaying);
        // An extra 1.2 seconds pass after the clip ends before the fighters are hidden and the
        // lose screen is shown.
        yield return new WaitForSeconds(1.2f);
        Fighters.SetActive(false);
        LoseScene.SetActive(true);
        FightScene.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape)) {
            SceneManager.LoadScene("MainMenu");
        }
    }
}
