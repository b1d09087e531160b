/*
 * Keeps a list that pairs scene objects with UI buttons and lets the user pick, remove and frame
 * those objects. addObject clones a template button, labels it with the object's name and wires
 * its click to setTarget. setTarget points the TransformGizmo at the object, places the main
 * camera relative to it and highlights that button. removeObject moves the gizmo target to another
 * entry before destroying the object and its button. Each frame the camera can be recentred on the
 * bounding box of every listed object, plus an offset.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RuntimeGizmos;

public class hierarchyComponent : MonoBehaviour {

    /// <summary>
    /// Set in Awake so other scripts can reach the list; if several of these wake, the last one to
    /// wake holds it.
    /// </summary>
    public static hierarchyComponent instance;
    /// <summary>
    /// Entries stay in the order they were added, and removeObject relies on that order to choose
    /// the next gizmo target.
    /// </summary>
    public List<objs> objects;
    public Button refButton;
    public RectTransform buttonsParent;
    public Vector3 offset;
    /// <summary>
    /// While true, Update recentres the camera on every frame.
    /// </summary>
    public bool center;
    /// <summary>
    /// Rebuilt from scratch on each centrePoint call, so it only ever holds the last result.
    /// </summary>
    public Bounds bounds;

    [System.Serializable]
    public class objs{
        public GameObject obj;
        public Button assignedButton;
    }
	// Use this for initialization
	void Awake () {
        instance = this;
    }

    public void addObject(GameObject obj)
    {
        objs newEntry = new objs();
        Button newButton = Instantiate(refButton, buttonsParent);
        Text currentName = newButton.GetComponentInChildren<Text>();
        currentName.text = obj.name;
        newButton.name = obj.name;
        // The delegate captures this obj and newButton, so each button keeps selecting its own
        // object after later entries are added.
        newButton.onClick.AddListener(delegate
            {
                setTarget(obj.transform, newButton);
            }
            );
        newEntry.assignedButton = newButton;
        newEntry.obj = obj;
        objects.Add(newEntry);
    }
    /// <summary>
    /// Destroys both the object and its button, and drops the entry. Before that, the gizmo target
    /// is moved to another listed object, or cleared when none is left.
    /// </summary>
    public void removeObject(GameObject obj)
    {
        for(int i =0;i<objects.Count; i++)
        {
            if(objects[i].obj==obj)
            {
                // With several entries the gizmo moves to the previous one, and the first entry
                // wraps to the last: with three entries, removing index 0 targets index 2 and
                // removing index 2 targets index 1.
                if(objects.Count>1)
                {
                    if(i-1>=0)
                    {
                        if(objects[i-1]!=null)
                        {
                            TransformGizmo.instance.target = objects[i-1].obj.transform;
                        }
                    }
                    else
                    {
                        TransformGizmo.instance.target = objects[objects.Count-1].obj.transform;
                    }
                }
                else
                {
                    // The only entry is being removed, so no target is left.
                    TransformGizmo.instance.target = null;
                }
                // Unity's Destroy takes effect at the end of the frame, while the entry leaves the
                // list at once.
                Destroy(objects[i].obj);
                Destroy(objects[i].assignedButton.gameObject);
                objects.Remove(objects[i]);
            }
        }
    }
    // Update is called once per frame
    void Update ()
    {
        if (ControlFreak2.CF2Input.GetKey(KeyCode.I) || center)
            centreObjects();
    }

    public void centreObjects()
    {
        print("Camera Centered.");
        if (objects.Count == 0)
        {
            // With nothing listed, the free-roam camera restores its own position instead.
            GhostFreeRoamCamera.instance.resetPosRot();
            return;
        }
        // The rotation is worked out from the camera's position before the move on the next line,
        // and the move does not re-aim it.
        Camera.main.transform.LookAt(centrePoint());
        Camera.main.transform.position = centrePoint() + offset;
    }
    Vector3 centrePoint()
    {
        Vector3 centrePoint = new Vector3();
        if (objects.Count == 1)
            centrePoint = objects[0].obj.transform.position;
        // Example: objects at (0,0,0) and (4,2,0) give bounds from (0,0,0) to (4,2,0), so the
        // centre is (2,1,0); one object gives its own position.
        if(objects.Count>0)
        {
            // The bounds start anew at the first object, so only the listed objects count.
            bounds = new Bounds(objects[0].obj.transform.position, new Vector3());
            for(int i=0;i<objects.Count;i++)
            {
                bounds.Encapsulate(objects[i].obj.transform.position);
            }
            centrePoint = bounds.center;
        }
        return centrePoint;
    }
    public void setTarget(Transform target, Button button)
    {
        TransformGizmo.instance.target = target;
        // Needs a refContainer component on the target. Its y is a height above the target and its
        // z is a world z, while x follows the target: a target at (3,1,5) with (0,2,-10) puts the
        // camera at (3,3,-10).
        var cameraPosition = target.GetComponent<refContainer>().initCameraPosition;
        Camera.main.transform.position = new Vector3(target.position.x, target.position.y + cameraPosition.y, cameraPosition.z);
        Camera.main.transform.LookAt(target);
        // Every button is reset to white with black text. The check compares against the target
        // assigned above, so the chosen button ends up blue with white text.
        for(int i=0;i<objects.Count;i++)
        {
            objects[i].assignedButton.image.color = Color.white;
            objects[i].assignedButton.GetComponentInChildren<Text>().color = Color.black;
            if (TransformGizmo.instance.target == target)
            {
                button.image.color = Color.blue;
                button.GetComponentInChildren<Text>().color = Color.white;
            }
        }
    }
}
