/*
 * Main-menu buttons: show the cursor on load, hide it and load the game scene asynchronously on
 * play, and quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{
    public void Start() {
        Cursor.visible = true;
    }
    public void PlayGame() {
        Cursor.visible = false;
        SceneManager.LoadSceneAsync("GB Scene");
    }
    public void QuitGame() {
        Application.Quit();
    }
}
