using UnityEngine;

public class BackScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
        // Escape also fires for the Android back key. It returns to the menu scene.
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Start1");
        }
	}
}
