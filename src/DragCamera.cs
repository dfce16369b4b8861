using UnityEngine;

/// <summary>
/// Dragging of the world camera by the player. Stopped holds it; Reset asks it to forget a drag
/// in progress.
/// </summary>
public class DragCamera : MonoBehaviour
{
    public static bool Stopped;
    public static bool Reset;
}
