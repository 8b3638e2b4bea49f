/*
 * Moves the camera a screen at a time. When the player leaves the view, scrollFollow slides the
 * camera one screen height or width toward them and disables PlayerController until the slide
 * ends. The camera starts in SmoothFollow, which does nothing, and switches to ScrollFollow after
 * one second. ChildFollow instead parents the camera to the player, and Update then moves nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamController : MonoBehaviour
{

    public enum modes {
        ScrollFollow,
        ChildFollow,
        SmoothFollow
    };
    
    public GameObject Player;
    modes mode = modes.SmoothFollow;
    private bool moving;
    private float height;
    private float width;

    // Start is called before the first frame update
    void Start()
    {
        // These are the screen dimensions in world units. For example, an orthographic size of 5
        // at 16:9 gives a height of 10 and a width of about 17.8.
        height = 2f * GetComponent<Camera>().orthographicSize;
        width = height * GetComponent<Camera>().aspect;
        StartCoroutine(Initialize());
    }

    IEnumerator Initialize() {
        yield return new WaitForSeconds(1.0f);
        mode = modes.ScrollFollow;
    }

    // Update is called once per frame
    void Update()
    {
        switch (mode) {
            case modes.ScrollFollow:
                scrollFollow();
                break;
            case modes.ChildFollow:
                break;
            case modes.SmoothFollow:
                smoothFollow();
                break;
        }
    }

    public void changeMode(modes newMode) {
        mode = newMode;
        switch (mode) {
            case modes.ScrollFollow:
                break;
            case modes.ChildFollow:
                // Before parenting, the camera is placed on the player, 100 units back along z.
                transform.position = Player.transform.position + new Vector3(0f, 0f, -100f);
                Camera.main.transform.SetParent(Player.transform);
                break;
            case modes.SmoothFollow:
                break;
        }
    }

    void smoothFollow() {

    }

    void scrollFollow() {
        // The moving flag blocks a new slide until LerpFromTo finishes. The Time.time check skips
        // the first second after startup.
        if (!Player.GetComponent<Renderer>().isVisible && !moving && Time.time > 1f) {
            if (Player.transform.position.y > transform.position.y + height / 2) {
                StartCoroutine(LerpFromTo(transform.position, transform.position + new Vector3(0, height, 0), 1f));
            } else if (Player.transform.position.y < transform.position.y - height / 2) {
                StartCoroutine(LerpFromTo(transform.position, transform.position + new Vector3(0, -height, 0), 1f));
            } else if (Player.transform.position.x < transform.position.x - width / 2) {
                // Horizontal slides take width / height seconds, so they cover a screen width at
                // the same speed that a one-second slide covers a height.
                StartCoroutine(LerpFromTo(transform.position, transform.position + new Vector3(-width, 0, 0), width / height));
            } else if (Player.transform.position.x > transform.position.x + width / 2) {
                StartCoroutine(LerpFromTo(transform.position, transform.position + new Vector3(width, 0, 0), width / height));
            } else {
                // Unseen but still inside this screen: no slide starts, so control stays on.
                return;
            }
            Player.GetComponent<PlayerController>().enabled = false;
            moving = true;
        }
        
    }

    IEnumerator LerpFromTo (Vector3 pos1, Vector3 pos2, float duration) {
        // Because t / duration stays below 1 inside the loop, the position is snapped to pos2
        // after it ends.
        for (float t = 0f; t < duration; t += Time.deltaTime) {
            transform.position = Vector3.Lerp(pos1, pos2, t / duration);
            yield return 0;
        }
        transform.position = pos2;
        moving = false;
        Player.GetComponent<PlayerController>().enabled = true;
    }

    IEnumerator doNothing() {
        yield return new WaitForSeconds(1.0f);
    }
}
