/// <summary>
/// The teleport menu's choice of battle, difficulty and dragon.
/// </summary>
public static class mTeleport
{
    /// <summary>
    /// Difficulty 0-2.
    /// </summary>
    public static int selectLevelIndex;
    /// <summary>
    /// A typeDragon value.
    /// </summary>
    public static int selectDragonIndex;
    /// <summary>
    /// 1-based battle number.
    /// </summary>
    public static int selectBattleIndex = 1;
    public static int maxOpenLevel;
}
