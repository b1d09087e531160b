// Stand-ins for the outside assets that the scripts use (not the assets themselves): the input
// kit's CF2Input, the runtime gizmo and the free-roam camera.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKey(KeyCode key) => Input.GetKey(key);
        public static bool GetKeyUp(KeyCode key) => Input.GetKeyUp(key);
    }
}

namespace RuntimeGizmos
{
    public class TransformGizmo : MonoBehaviour
    {
        public static TransformGizmo instance;
        public Transform target;
        void Awake() { instance = this; }
    }
}

public class GhostFreeRoamCamera : MonoBehaviour
{
    public static GhostFreeRoamCamera instance;
    Vector3 startPosition, startForward;

    void Awake()
    {
        instance = this;
        startPosition = transform.position;
        startForward = transform.forward;
    }

    // Back to the position and facing it had at start.
    public void resetPosRot()
    {
        transform.position = startPosition;
        transform.forward = startForward;
    }
}
