/*
 * Sets this object's x once at start from the aspect ratio: at w/2, or 7 units left of that, where
 * w is aspect times 10 minus 0.3.
 */
using UnityEngine;

public class AnchorSpaking : MonoBehaviour {

    public bool left;
	// Use this for initialization
	void Start () {
        float aspect = Screen.width / (Screen.height * 1.0f);
        float vOrtho = 10;
        float indent=0.3f;
        // At 16:9, w is about 17.48, giving x 8.74 or 1.74.
        float w = aspect * vOrtho - indent;
        float start = 7;

        if (left)
        {
            Vector3 p = transform.position;
            p.x =w / 2-start;
            transform.position = p;
        }
        else
        {
            Vector3 p = transform.position;
            p.x = w / 2;
            transform.position = p;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
