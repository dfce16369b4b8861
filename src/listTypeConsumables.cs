/// <summary>
/// Consumable kinds, with None first so the default value is None.
/// </summary>
public enum listTypeConsumables
{
    None,
    ElementslScroll,
    FireballScroll
}
