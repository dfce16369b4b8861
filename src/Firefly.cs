using UnityEngine;

/// <summary>
/// A skill prefab's firefly (skill prefab 43).
/// </summary>
public class Firefly : MonoBehaviour
{
}
