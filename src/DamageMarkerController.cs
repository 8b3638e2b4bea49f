/*
 * Shows a drifting damage number. setTextandMove fills the child Text, offsets it up and to the
 * right, and enables motion. Update then moves it along one of three upward directions chosen in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageMarkerController : MonoBehaviour
{
    Text myText;
    RectTransform RectText;
    public float moveAmt;
    public float moveSpeed;
    Vector3 myMoveDir;
    Vector3[] moveDirs;
    bool canMove;
    // Start is called before the first frame update
    void Start()
    {
        moveDirs = new Vector3[] {
            new Vector3(0f,1f,0f),
            new Vector3(1f,1f,0f),
            new Vector3(-1f,1f,0f)
        };
        myMoveDir = moveDirs[Random.Range(0, moveDirs.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing moves before setTextandMove runs, because myText is still null until then.
        if (canMove) {
            // The step per frame is moveAmt*moveSpeed*Time.deltaTime, capped at the length of
            // myMoveDir.
            myText.transform.position = Vector3.MoveTowards(myText.transform.position, myText.transform.position + myMoveDir, moveAmt*moveSpeed*Time.deltaTime);
        }
    }

    public void setTextandMove(string textString, Color textColor)
    {
        myText = GetComponentInChildren<Text>();
        RectText = GetComponentInChildren<RectTransform>();
        myText.color = textColor;
        myText.text = textString;
        myText.transform.position = myText.transform.position + new Vector3(Random.Range(20f,30f), 50f, 0f);
        canMove = true;
    }
}
