using UnityEngine;

/// <summary>
/// Sits on the world camera and makes it known to the rest of the game.
/// </summary>
public class msCamera : MonoBehaviour
{
    public static Camera world;
    public static Transform transfromWorld;

    void Awake()
    {
        world = GetComponent<Camera>();
        transfromWorld = transform;
    }
}
