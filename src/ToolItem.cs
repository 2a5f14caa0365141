/*
 * One entry of the equipment panel: it shows the Equipment value's sprite and label and unlocks
 * itself when the value's index is at most the saved LockNum. Clicking an unlocked entry toggles
 * the Tool panel and hands the equipment to Sparking, which saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolItem : MonoBehaviour {

    public Equipment quip;
    public Image image;
    public Text label;
    public Image bg;
    public GameObject goLock;
    Sparking sparking;
    public static int lockNum=-1;
    Tool tool;

    public static int LockNum
    {
        get
        {

            // lockNum is static, so all items share one cached copy; -1 marks it unread, and a
            // missing key reads as 0, leaving only values with index 0 or below unlocked.
            if (lockNum == -1)
            {
                lockNum = PlayerPrefs.GetInt("LOCKNUM");
            }
            return lockNum;

        }

        set
        {

            PlayerPrefs.SetInt("LOCKNUM", value);
            lockNum = value;
        }
    }

    // Use this for initialization
    void Start () {
        image.sprite =  Resources.Load<Sprite>("Tools/" + quip);
    label.text = quip.ToString();
        sparking = FindObjectOfType<Sparking>();
        tool = FindObjectOfType<Tool>();
        switch (quip)
        {
            case Equipment.Baseball:
                label.text = "Baseball bat";
            break;
            case Equipment.Washing:
                label.text = "Washing board...";
            break;
            case Equipment.Table:
                label.text = "Table tenis...";
            break;
        }
	    if( (int)quip <= LockNum )
        {
            goLock.SetActive(false);
            bg.color = Color.white;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick()
    {
        SoundManager.playOneShotClick();

        if ((int)quip <= LockNum)
        {
            tool.OnClickSpakingTool();
            sparking.Quip = quip;
        }
    }
}
