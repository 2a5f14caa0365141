/*
 * Drag handle under a Character: a successful drop reported by Dragable moves that Character to
 * its next state.
 */
using UnityEngine;

/// <summary>
/// 拖动动作处理
/// </summary>
public class ArrowHandler : Dragable
{

    private Character character;

    public override void Start()
    {
        character = GetComponentInParent<Character>();
        base.Start();
    }

    /// <summary>
    /// 拖动成功
    /// </summary>
    public override void OnDroppingSuccess()
    {
        character.NextState();
    }

  

}
