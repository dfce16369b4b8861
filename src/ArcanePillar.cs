using UnityEngine;

/// <summary>
/// Beside the Turret of a pillar: the unit it raises.
/// </summary>
public class ArcanePillar : MonoBehaviour
{
    public TurretUnit unit;
}
