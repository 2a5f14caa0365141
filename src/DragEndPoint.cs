/*
 * When a collider tagged DragStartPoint enters this trigger, snaps to it, destroys it and reports
 * a successful drop to the parent Dragable.
 */
using UnityEngine;

public class DragEndPoint : MonoBehaviour {

    Dragable parent;
    // Use this for initialization
    public void Start () {
        parent = GetComponentInParent<Dragable>();
	}
    

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("other");
        if (other.gameObject.CompareTag("DragStartPoint")){
            transform.position = other.transform.position;
            Destroy( other.gameObject );
            parent.OnDroppingSuccess();
        }
    }

}
