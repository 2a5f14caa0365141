using UnityEngine;
using UnityEngine.UI;
public class MusicButton : MonoBehaviour {


    public Button soundButton;
   
    public GameObject disableLine;
    bool muted;

   
	
	// Use this for initialization
	void Start () {
        muted = SoundManager.mutedMusic;
        disableLine.SetActive(muted);
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    public void Mute()
    {
        // muted is read from the music source on each load, and then flips with this button's own
        // presses.
        muted = !muted;
        disableLine.SetActive(muted);
        SoundManager.Instance.sourceMusic.mute = muted;
       
    }
}
