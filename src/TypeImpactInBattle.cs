/// <summary>
/// Damage kinds passed with a hit to units, monsters and the dragon.
/// </summary>
public enum TypeImpactInBattle
{
    Physical,
    Magic,
    Fire,
    Ice,
    Poison
}
