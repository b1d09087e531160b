/*
 * Drags the object with the mouse over the horizontal plane, snapping x and z to whole units and
 * keeping y.
 */
using UnityEngine;

public class mouseDrag : MonoBehaviour {

    /// <summary>
    /// Offset from the object to the cursor's world point at press, so the object keeps its grip
    /// point instead of jumping.
    /// </summary>
    private Vector3 distance;
    private bool canDrag;
    private Rigidbody rb;
    private BoxCollider bc;
    private Renderer rend;
	void Start () 
    {
     

    }
    void LateUpdate () 
    {
        if (canDrag)
        {
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(transform.position);

            // Uses the object's own screen depth, so the cursor is projected at the object's
            // distance.
            Vector3 curPos = Camera.main.ScreenToWorldPoint(
                new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z));

            // Example: curPos.x 3.6 with distance.x 0.2 gives RoundToInt(3.4) = 3, and a halfway
            // value such as 2.5 rounds to the even 2.
            transform.position = new Vector3(Mathf.RoundToInt(curPos.x - distance.x), transform.position.y, Mathf.RoundToInt(curPos.z - distance.z));
        }
	}
    void OnMouseDown()
    {
        canDrag = true;
        distance = Camera.main.ScreenToWorldPoint(
            new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.WorldToScreenPoint(transform.position).z))
            - transform.position;
        
    }
    void OnMouseUp()
    {
        canDrag = false;

    }

    void ResetMass()
    {
        rb.mass = 1;
        rend.material.color = new Color(1, 1, 1, 1);
    }
    
}
