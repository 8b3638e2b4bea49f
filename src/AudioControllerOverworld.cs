using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioControllerOverworld : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioClip musicSound;
    public AudioClip encounterSound;
    
    public GameObject level;

    // Start is called before the first frame update
    void Start()
    {
        musicSource.clip = musicSound;
        musicSource.Play();
    }

    public void encounter() {
        StartCoroutine(Encounter());
    }

    IEnumerator Encounter()
    {
        // Saves the overworld track position so it can resume where it was after the fight.
        float prevTime = musicSource.time;
        
        musicSource.Stop();
        musicSource.time = 0.0f;

        musicSource.clip = encounterSound;
        musicSource.loop = false;
        musicSource.Play();
        Debug.Log("changed clip");
        Debug.Log("back");
        float prevFOV = Camera.main.fieldOfView;

        float dir = 2.5f;
        
        // Zooms FOV by 2.5 per frame and reverses once it is more than 10 from the start, so it
        // wobbles until the jingle stops.
        while (musicSource.isPlaying) {
            Camera.main.fieldOfView += dir;
            if (Mathf.Abs(Camera.main.fieldOfView - prevFOV) > 10.0f) {
                dir *= -1.0f;
            }
            yield return null;
        }
        level.GetComponent<OverworldManager>().fightScene();
        GameObject.Find("Player_Overworld").GetComponent<PlayerControllerOverworld>().canMove = true;
        Camera.main.fieldOfView = prevFOV;
        Debug.Log("back 2");
        musicSource.Stop();
        // The overworld clip goes back before its time is set; time is set after Stop, so playback
        // only resumes from here once OnEnable or another Play runs.
        musicSource.clip = musicSound;
        musicSource.time = prevTime;
    }

    /// <summary>
    /// Restarts the looping overworld track each time the object is re-enabled, such as after a
    /// fight.
    /// </summary>
    void OnEnable()
    {
        musicSource.clip = musicSound;
        musicSource.loop = true;
        musicSource.Play();
    }
}
