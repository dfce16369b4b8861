/// <summary>
/// One hit's damage and critical flag; UnitEnemy.Damage subtracts damage from health.
/// </summary>
public struct damageInfo
{
    public float damage;
    public bool critical;

    public damageInfo(float _damage, bool _critical)
    {
        damage = _damage;
        critical = _critical;
    }
}
