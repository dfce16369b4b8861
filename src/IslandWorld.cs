/// <summary>
/// The island map's story line.
/// </summary>
public static class IslandWorld
{
    public enum TypeUpdateStoryLine
    {
        ExitBattle
    }

    /// <summary>
    /// After a battle past the highest open one has been won, it becomes the highest open one.
    /// </summary>
    public static void UpdateStoryLine(TypeUpdateStoryLine type)
    {
        int battle = mTeleport.selectBattleIndex;
        if (type == TypeUpdateStoryLine.ExitBattle && battle > mTeleport.maxOpenLevel && Player.levelsMaxWin.ContainsKey(battle))
        {
            mTeleport.maxOpenLevel = battle;
        }
    }
}
