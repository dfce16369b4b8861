using UnityEngine;

/// <summary>
/// A monster on the battle field.
/// </summary>
public class UnitEnemy : MonoBehaviour
{
    public float health;
    public int stateEnableSkill;

    void OnEnable()
    {
        Battle.monsters.Add(this);
    }

    void OnDisable()
    {
        Battle.monsters.Remove(this);
    }

    public void Damage(TypeImpactInBattle impact, damageInfo info)
    {
        health -= info.damage;
    }
}
