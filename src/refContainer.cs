using UnityEngine;

/// <summary>
/// Holds the camera position that hierarchyComponent.setTarget uses for this object.
/// </summary>
public class refContainer : MonoBehaviour {

    public Vector3 initCameraPosition;
}
