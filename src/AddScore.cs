/*
 * Shows a floating "+N" popup: each time the component is enabled it sets the label, jumps to a
 * remembered start point, drifts up every frame, and after 0.7 seconds hides the text and disables
 * itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AddScore : MonoBehaviour {

    static Vector3 startPos =Vector3.zero;
    Text label;
    public int score;
    // Use this for initialization
    void OnEnable () {
        label = GetComponent<Text>();

        label.text = "+"+score;
        // The start position is static, so it is captured once for all instances; zero doubles as
        // the not-yet-set marker.
        if (startPos == Vector3.zero)
        {
            startPos = transform.position;
        }
        StartCoroutine(WaitAndDisable());
       
    }

    void Start() {

    }
	

    void Update()
    {
        transform.Translate(Vector3.up * 0.05f);
    }
        

    IEnumerator WaitAndDisable()
    {
        Color color = label.color;
        color.a = 1;
        label.color = color;
        transform.position = startPos;
        enabled = true;
        yield return new WaitForSeconds(0.7f);
        color.a = 0;
        label.color = color;
        enabled = false;
    }
}
