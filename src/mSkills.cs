using System.Collections.Generic;

/// <summary>
/// The player's skill tree.
/// </summary>
public static class mSkills
{
    // What a learned skill of the tree multiplies, by skill id: 30 raises the artefact drop chance.
    private static readonly Dictionary<int, float> kefs = new Dictionary<int, float> { { 30, 1.5f } };

    public static readonly HashSet<int> learned = new HashSet<int>();
    /// <summary>
    /// Turret skills by name (as the radial menu names them).
    /// </summary>
    public static readonly HashSet<string> learnedTurretSkills = new HashSet<string>();

    public static bool isAllowed(string name)
    {
        return learnedTurretSkills.Contains(name);
    }

    public static float kefAdd(int id)
    {
        float kef;
        return learned.Contains(id) && kefs.TryGetValue(id, out kef) ? kef : 1f;
    }
}
