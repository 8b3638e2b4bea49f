using UnityEngine;

public class CamControllerOverworld : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Placeholder with no behaviour yet.
    /// </summary>
    public void shock() {

    }
}
