/// <summary>
/// Dragon kinds; mTeleport.selectDragonIndex stores one as an int, Hunter first.
/// </summary>
public enum typeDragon
{
    Hunter = 0,
    Boulder = 1,
    Lightning = 2
}
