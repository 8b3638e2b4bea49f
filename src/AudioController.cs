/*
 * Holds three AudioSource components on this object, taken by index in Start for effects, music
 * and footsteps, and gates them behind flags that start off. Callers first unlock audio with
 * enableSFX and enableMusic; until then playSFX and playMusic do nothing. Effects run through a
 * coroutine that lowers the music volume while the clip plays. A looping coroutine checks every
 * quarter second whether footsteps should sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{

    private bool enSFX = false;
    private bool enMusic = false;
    private AudioSource sfxSource;
    private AudioSource musicSource;
    public AudioClip musicSound;
    
    private bool enWalk = false;
    private AudioSource playerSource;
    
    public static Dictionary<string, AudioClip> soundsMap;

    [System.Serializable]
    public struct audioDict {
        public string name;
        public AudioClip clip;
    }

    public audioDict[] sounds;
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {

        soundsMap = new Dictionary<string, AudioClip>();
        foreach (audioDict sound in sounds) {
            // Dictionary.Add throws on a repeated key, so every entry in sounds needs a distinct
            // name.
            soundsMap.Add(sound.name, sound.clip);
        }

        foreach (KeyValuePair<string, AudioClip> sounds in soundsMap)
        {
            Debug.Log(sounds.Key+"   "+sounds.Value);
        }
        
        // The order of the AudioSource components fixes their roles: index 0 is effects, 1 is
        // music and 2 is footsteps. Fewer than three components makes these lines throw.
        sfxSource = GetComponents<AudioSource>()[0];
        musicSource = GetComponents<AudioSource>()[1];
        playerSource = GetComponents<AudioSource>()[2];

        musicSource.clip = musicSound;
        StartCoroutine(Walker());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void walk() {
        enWalk = true;
    }

    public void stopWalking() {
        enWalk = false;
    }

    public void enableSFX() {
        enSFX = true;
    }

    public void enableMusic() {
        enMusic = true;
    }
    
    public void playSFX(AudioClip sfx) {
        if (enSFX) {
            StartCoroutine(sfxPlay(sfx));
        }
    }
    
    public void playMusic() {
        if (enMusic) {
            musicSource.Play();
        }
    }

    IEnumerator sfxPlay(AudioClip sfx) {
        if (enSFX) {
            // Whether the music was ducked is captured up front, so the volume is restored only if
            // it was lowered, even if enMusic changes during the clip. Example: 0.8 drops to 0.6,
            // and 0.6 / 0.75 gives 0.8 back.
            bool ducked = enMusic;
            if (ducked) {
                musicSource.volume *= 3.0f / 4.0f;
            }
            sfxSource.clip = sfx;
            sfxSource.Play();
            yield return new WaitWhile(() => sfxSource.isPlaying);
            if (ducked) {
                musicSource.volume /= 3.0f / 4.0f;
            }
        }
    }

    IEnumerator Walker() {
        while (true) {
            yield return new WaitForSeconds(0.25f);
            if (enWalk) {
                if (enSFX) {
                    if (player != null) {
                        // Play restarts the footstep clip on each tick while movement is not
                        // disabled. A disabled state stops it.
                        if (player.GetComponent<PlayerController>().movementState != PlayerController.movementStates.disabled) {
                            playerSource.Play();
                        } else {
                            playerSource.Stop();
                        }
                    }
                }
            }
        }
    }
    
}
