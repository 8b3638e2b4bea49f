/*
 * Opens once when activate is called. It reports an achievement, or a found star when isStar is
 * set, to MainScript, plays chestSound through the camera's AudioController, then fades out over
 * one second and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestController : MonoBehaviour
{

    public Sprite opened;
    bool activated;
    public bool isStar;
    public AudioClip chestSound;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void activate() {
        // The activated flag makes later calls do nothing, so each chest counts once.
        if (!activated) {
            activated = true;
            if (!isStar) {
                GameObject.Find("GameController").GetComponent<MainScript>().newAchievement();
            } else {
                GameObject.Find("GameController").GetComponent<MainScript>().foundStar();
            }
            Camera.main.GetComponent<AudioController>().playSFX(chestSound);
            StartCoroutine(FadeAway(1.0f));
        }
    }

    IEnumerator FadeAway(float duration) {
        Color color = GetComponent<SpriteRenderer>().material.color;
        float startOpacity = color.a;

        float t = 0;
        while (t < duration) {
            t += Time.deltaTime;
            // The clamp keeps the last frame, where t overshoots duration, at exactly zero alpha.
            float blend = Mathf.Clamp01(t / duration);
            color.a = Mathf.Lerp(startOpacity, 0.0f, blend);
            GetComponent<SpriteRenderer>().material.color = color;
            yield return null;
        }
        Destroy(gameObject);
    }
}
