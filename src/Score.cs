using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 分数控制
/// </summary>
public class Score : MonoBehaviour
{
    int target;
    int curScore;
    AddScore addscore;

    public Text tTarget;
    public Text tScore;
    public Text tScoreResult;
    public Text tHScoreResult;
    public Text tLevel;
    public ButtonResult result;

    int level=-1;
    int hScore =-1;
    Animator ani;
    int hitCount = -1;


    public int CurScore
    {
        get
        {
            return curScore;
        }

        set
        {
            // HScore keeps only values above the saved best.
            HScore = value;
            // hitCount starts at -1, so the 0 set in Start brings it to 0, and each hit then
            // counts 1, 2, 3 and so on.
            hitCount++;
            if (addscore != null)
            {
                // The popup shows the gain. For example, going from 1500 to 2400 shows +900.
                addscore.score = value - curScore;
                addscore.enabled = true;
                ani.SetTrigger("Scored");
            }

            // Play ends on reaching the target or on the fifth hit. hitCount is passed as the
            // result status, held at 4 when the target is reached so that a fifth hit can still win.
            if (value >= target || hitCount > 4)
            {
                tScore.text = curScore.ToString();
                tScoreResult.text = value.ToString();
                tHScoreResult.text = HScore.ToString();
                result.OnLoad(value >= target && hitCount > 4 ? 4 : hitCount);
            }
            tScore.text = value.ToString();
            curScore = value;
        }
    }


    public int Level
    {
        get
        {
           
            // -1 means not loaded yet. A missing key reads as 0, so play starts at level 0.
            if( level ==-1  )
            {
                level = PlayerPrefs.GetInt("KEY_LEVEL");
            }
            return level;
            
        }

        set
        {
            
            PlayerPrefs.SetInt("KEY_LEVEL", value);
            level=value;
        }
    }

    public int HScore
    {
        get
        {

            if (hScore == -1)
            {
                hScore = PlayerPrefs.GetInt("KEY_HSCORE");
            }
            return hScore;

        }

        set
        {
            if (hScore == -1)
            {
                hScore = PlayerPrefs.GetInt("KEY_HSCORE");
            }

            if (value > hScore)
            {
                PlayerPrefs.SetInt("KEY_HSCORE", value);
                hScore = value;
            }
            
               
            
        }
    }

	// Use this for initialization
	void Start ()
    {
        // Example: level 0 needs 2000 and level 2 needs 6000. Reading Level here also fills the
        // level field used for tLevel below.
        target = ( Level+1 ) * 2000;
        tTarget.text = target.ToString();
        // Runs before addscore and ani are looked up, so this reset shows no popup and fires no
        // trigger.
        CurScore = 0;
        addscore = FindObjectOfType<AddScore>();

            tLevel.text = "Level " + (level + 1);

        ani = GetComponent<Animator>();
      
    }


    void Update()
    {
       
    }
}
