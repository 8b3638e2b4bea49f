/*
 * Fades the game-over image and text in together, then returns to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameOverScript : MonoBehaviour
{
    public GameObject gameOver;
    public GameObject gameOverText;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(FadeIn());
        Debug.Log("fading int");
    }

    IEnumerator FadeIn() {
        float a = 0f;
        Color c = gameOver.GetComponent<Image>().color;
        Color c1 = gameOverText.GetComponent<TextMeshProUGUI>().color;
        // Alpha rises by 0.01 every 0.025 seconds, giving about 100 steps or roughly 2.5 seconds.
        // A 2 second hold follows before MainMenu loads.
        while (a < 1) {
            Debug.Log(a);
            gameOver.GetComponent<Image>().color = new Color(c.r, c.g, c.b, a);
            gameOverText.GetComponent<TextMeshProUGUI>().color = new Color(c1.r, c1.g, c1.b, a);
            a += 0.01f;
            yield return new WaitForSeconds(0.025f);
        }
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene("MainMenu");
    }
}
