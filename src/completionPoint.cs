using UnityEngine;

/// <summary>
/// Marks a point of a level. modActivator counts these under a level object's second child to set
/// scoresToWin.
/// </summary>
public class completionPoint : MonoBehaviour {
}
