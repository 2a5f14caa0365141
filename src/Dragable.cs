/*
 * Base for drag gestures: a mouse press whose ray hits startPoint begins a drag, startPoint
 * follows the mouse while the button is held, and release returns it to where it stood at Start.
 * Success is not found here but by DragEndPoint, which calls the subclass's OnDroppingSuccess.
 */
using UnityEngine;

/// <summary>
/// 拖动父类
/// </summary>
public abstract class Dragable : MonoBehaviour
{

    /// <summary>
    /// 标记拖动状态
    /// </summary>
    private bool dragging = false;
    /// <summary>
    /// 拖动物体
    /// </summary>
    public GameObject startPoint;

    /// <summary>
    /// 拖动终点,避免是立体物体
    /// </summary>
    public GameObject EndPoint;

    /// <summary>
    /// 记录初始状态
    /// </summary>
    private Vector3 initPos;


    public abstract void OnDroppingSuccess();

    // Use this for initialization
    public virtual void Start ()
    {
        Debug.Log(startPoint.transform.position);
        initPos = startPoint.transform.position;
    }
	
	
    public virtual void Update()
	{

        //拖动开始
        if (!dragging && Input.GetMouseButtonDown(0))
        {
            StartDragging();

          
        }

        //拖动结束
        if (!Input.GetMouseButton(0) && dragging)
        {

            EndDragging();
        }
        

        //检测拖动中
        if (dragging && startPoint)
        {
            // The Vector2 cast drops z, so the dragged object sits at z 0.
            startPoint.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

    }

    void StartDragging()
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward, out hit))
        {
            if (hit.collider.gameObject == startPoint)
            {
                dragging = true;
            }
        }
    }

    void EndDragging()
    {
        // startPoint is gone after DragEndPoint destroys it, so both the reset and the follow step
        // check it first.
        if (startPoint)
        {
            startPoint.transform.position = initPos;

        }
        dragging = false;
    }


}
