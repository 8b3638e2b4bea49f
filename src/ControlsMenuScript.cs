using UnityEngine;

public class ControlsMenuScript : MonoBehaviour
{
    public void goBack() {
        // Find never returns inactive objects, so "Main" has to be active already or this throws.
        GameObject.Find("Main").SetActive(true);
        gameObject.SetActive(false);
    }
}
