/// <summary>
/// The kinds of player resource, ordered as Player.resources counts them.
/// </summary>
public enum GameResources
{
    HealingSalve,
    Ammunition,
    FireballScroll,
    EnergyPoition,
    Apples
}
