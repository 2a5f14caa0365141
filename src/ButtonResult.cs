/*
 * Drives the end-of-round panel: Score calls OnLoad with a status, which picks win or lose, shows
 * stars and starts sliding the panel toward (0,0,90); the buttons then load scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonResult : MonoBehaviour {

    bool isLoad;
    Score score;
    public GameObject next;
    public Text title;
    public GameObject[] stars;
    Tool tool;
    int status;
	// Use this for initialization
	void Start () {
        score = FindObjectOfType<Score>();
        tool = FindObjectOfType<Tool>();
	}
	
	// Update is called once per frame
	void Update () {
	
        if( isLoad )
        {
            transform.position = Vector3.Slerp(transform.position,new Vector3(0,0,90),0.3f);
        }
	}

    public void OnClickMenu()
    {
        SceneManager.LoadSceneAsync("Start1");
    }

    public void OnClickReplay()
    {

        SceneManager.LoadSceneAsync("King");
    }

    public void OnClickNext()
    {
        // Next raises both the saved level and the saved unlock count by one before reloading
        // King, where Score and ToolItem read them.
        score.Level++;
        ToolItem.LockNum++;
        SceneManager.LoadSceneAsync("King");
    }

    public void OnLoad(int status)
    {
        this.status = status;
        if (status > 4)
        {
            title.text = "Lose";
            next.SetActive(false);
        }
        Debug.Log(status);

        // Status 1 shows three stars and status 4 none; a loss such as status 5 gives a negative
        // bound, so no stars show.
        for (int i = 0; i < 4 - status; i++)
        {
            stars[i].SetActive(true);
        }
        isLoad = true;
    }
}
