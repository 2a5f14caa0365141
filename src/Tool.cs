/*
 * Builds the equipment panel, one copy of item per Equipment value in two columns, and slides it
 * sideways 0.15 units per frame until a 2D trigger stops it. Each OnClickSpakingTool call reverses
 * the slide direction and starts it moving again, so the panel alternates between two stops.
 */
using UnityEngine;

/// <summary>
/// 切换道具
/// </summary>
public class Tool : MonoBehaviour {

    /// <summary>
    /// 道具模板，自动复制出
    /// </summary>
    public GameObject item;
    /// <summary>
    /// 移动方向
    /// </summary>
    Vector3 direction;
    bool loaded;
    bool move = true;
    Vector3 startPoint = new Vector3(7.3f, 2.7f, 90);
    const float cellWidth = 2.8f;
    const float cellHeight= 2.2f;
    const int columns = 2;

    // Use this for initialization
    void Start () {
        direction = new Vector3(0.15f, 0, 0);

        int i = 0;
        foreach (Equipment quip in System.Enum.GetValues(typeof(Equipment)))
        {
            GameObject g =   GameObject.Instantiate<GameObject>(item, transform, false);
            // Index i fills rows left to right: i = 3 goes to column 1, row 1, at startPoint +
            // (2.8, -2.2, 0).
            g.transform.position = startPoint + new Vector3(cellWidth*(i%columns), -cellHeight*(i/columns), 0);
            g.SetActive(true);
            g.GetComponent<ToolItem>().quip = quip;

            i++;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	   if (move)
        {
            // Translate moves in local space, and the speed is per frame, not per second.
            gameObject.transform.Translate(direction);
        }
    }

    public void OnClickSpakingTool()
    {
        if (loaded)
        {
            direction = new Vector3(0.15f, 0, 0);
            loaded = false;
            move = true;
        }
        else
        {

            direction = new Vector3(-0.15f, 0, 0);
            loaded = true;
            move = true;
        }


    }

    /// <summary>
    /// 隐藏陈面板
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (move)
        {
            move = false;
        }
    }


}
