/// <summary>
/// Dragon skills; values index battleDragon.levelSkills, whose 12 slots match them.
/// </summary>
public enum listSkillsDragon
{
    None,
    MagicArrow,
    ResourceStream,
    ThunderSlam,
    Thorns,
    ChainLightning,
    EndangeredHaste,
    FrostMine,
    SummonHunterMinion,
    RockToss,
    Vortex,
    Decay
}
