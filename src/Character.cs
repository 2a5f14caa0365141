/*
 * Keeps an integer state that ArrowHandler drags advance and that is copied into the Animator's
 * CharacterState parameter; once it reaches PantDown, Sparking may hit the character, and the hit,
 * scare and idle reactions set that parameter directly.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    /// <summary>
    /// 箭头
    /// </summary>
    public GameObject arrowUp;
    public GameObject arrowDown;

    /// <summary>
    /// 人物状态
    /// </summary>
    int state;
    
    /// <summary>
    /// 动画器
    /// </summary>
    Animator ani;
    int maxState = 4;

	// Use this for initialization
	void Start ()
	{
	    arrowDown.SetActive(false);
        ani = GetComponent<Animator>();
        SoundManager.playIntro();
	}


    /// <summary>
    /// 角色状态切换
    /// </summary>
    public void NextState()
    {
        // The state stops at maxState (4); further calls resend the same value to the Animator.
        if (state < maxState)
        {
            state++;
        }
     
        if (state == (int)CharacterState.ShirtUp)
        {
            arrowUp.SetActive(false);
            arrowDown.SetActive(true);
        }
        else if (state == (int)CharacterState.PantDown)
        {
            arrowDown.SetActive(false);
        }
        

        ani.SetInteger("CharacterState", state);
    }

    public void OnHit(Equipment equipment)
    {
        // The bruise prefab path uses the enum name, for example Bruise/Hand, and the copy is
        // destroyed after one second.
        GameObject bruiseGO = Instantiate(Resources.Load("Bruise/" + equipment), transform) as GameObject;
        ani.SetInteger("CharacterState", 5);
        SoundManager.playOneShot(SoundManager.Instance.clap);
        SoundManager.playOneShot(SoundManager.Instance.hit);
        Destroy(bruiseGO, 1);
    }

    public void OnScare()
    {
        ani.SetInteger("CharacterState", (int)CharacterState.Scare);
    }
    public void OnIdleHit()
    {
        ani.SetInteger("CharacterState", 5);
    }


    public bool IsReadyForSparking()
    {
        if (state >= (int)CharacterState.PantDown)
        {
            return true;
        }
        return false;
    }

}
