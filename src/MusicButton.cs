using UnityEngine;
using UnityEngine.UI;
public class MusicButton : MonoBehaviour {


    public Button soundButton;
   
    public GameObject disableLine;
    bool muted;

   
	
	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    public void Mute()
    {
        // muted starts false on each load and is not read back from the music source, so it tracks
        // only this button's own presses.
        muted = !muted;
        disableLine.SetActive(muted);
        SoundManager.Instance.sourceMusic.mute = muted;
       
    }
}
