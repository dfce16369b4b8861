using UnityEngine;

/// <summary>
/// The player's pointer.
/// </summary>
public static class mControl
{
    public static listCursor cursor = listCursor.Main;
    /// <summary>
    /// Where the pointer is on the battle field.
    /// </summary>
    public static Vector3 pointerPosition;

    public static listCursor SetCursor { set { cursor = value; } }
}
