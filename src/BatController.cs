/*
 * Moves the object at maxSpeed in a direction re-rolled every waitTime seconds and mirrors that
 * direction into the Animator. It starts moving right, since horizontal is 1 and vertical is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatController : MonoBehaviour
{
    public float maxSpeed;
    int horizontal = 1;
    int vertical;
    public float waitTime;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(changeDir());
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(horizontal * maxSpeed * Time.deltaTime, vertical * maxSpeed * Time.deltaTime, 0.0f);
    }

    IEnumerator changeDir() {
        while (true) {
            yield return new WaitForSeconds(waitTime);
            // Random.Range(-1, 2) on ints yields -1, 0 or 1, so there are nine outcomes, including
            // standing still.
            horizontal = Random.Range(-1, 2);
            vertical = Random.Range(-1, 2);
            GetComponent<Animator>().SetInteger("horizontal", horizontal);
            GetComponent<Animator>().SetInteger("vertical", vertical);
        }
    }
}
