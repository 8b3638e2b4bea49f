using UnityEngine;

public class ControlsMenuScript : MonoBehaviour
{
    public void goBack() {
        // "Main" is the sibling panel hidden while this one shows; Transform.Find also finds inactive
        // children.
        transform.parent.Find("Main").gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
