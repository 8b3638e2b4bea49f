using UnityEngine;

public class monsterCount : MonoBehaviour
{
    public GameObject save;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so save shows once all monster children are gone and stays active.
        if (gameObject.transform.childCount == 0) {
            save.SetActive(true);
        }
    }
}
