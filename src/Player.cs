using System.Collections.Generic;

/// <summary>
/// The player's profile.
/// </summary>
public static class Player
{
    /// <summary>
    /// Owned counts by GameResources.
    /// </summary>
    public static int[] resources = new int[5];

    /// <summary>
    /// Best difficulty won (1-3) by battle number; a battle never won has no entry.
    /// </summary>
    public static readonly Dictionary<int, int> levelsMaxWin = new Dictionary<int, int>();

    public static int CountResource(GameResources type)
    {
        return resources[(int)type];
    }
}
