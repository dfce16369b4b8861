using UnityEngine;

/// <summary>
/// The player's dragon in battle.
/// </summary>
public class battleDragon : MonoBehaviour
{
    public static battleDragon current;
    /// <summary>
    /// The active skill being placed.
    /// </summary>
    public static listSkillsDragon skill = listSkillsDragon.None;

    public static infoActiveObjectsSettings.skillActive skillSummonHunterMinion { get { return infoBattle.skillsDragon.summonHunterMinion; } }
    public static infoActiveObjectsSettings.skillActive skillRockToss { get { return infoBattle.skillsDragon.rockToss; } }
    public static infoActiveObjectsSettings.skillActive skillVortex { get { return infoBattle.skillsDragon.vortex; } }

    public static bool isLive { get { return current && current.health > 0; } }

    public float health, maxHealth;
    /// <summary>
    /// Levels of the passive skills, by listSkillsDragon.
    /// </summary>
    public int[] levelSkills = new int[12];
    /// <summary>
    /// Shown while collection C12's energy effect runs.
    /// </summary>
    public GameObject effectC12;
    /// <summary>
    /// The elemental the elemental scroll summons.
    /// </summary>
    public GameObject prefabElemental;

    private float invulnerableTime;

    void OnEnable()
    {
        current = this;
    }

    public bool effectCollectionC12_2 { set { effectC12.SetActiveRecursively(value); } }

    public int isLevelSkill(listSkillsDragon type)
    {
        return levelSkills[(int)type];
    }

    public void ActivateInvulnerable(float time)
    {
        invulnerableTime = Time.time + time;
    }

    public void Damage(float damage, TypeImpactInBattle impact)
    {
        if (Time.time < invulnerableTime)
        {
            return;
        }
        health -= damage;
        infoBattle.updateSliderHealthDragon = health / maxHealth;
    }

    /// <summary>
    /// The elemental scroll: the dragon's elemental ally joins the battle beside it.
    /// </summary>
    public void UseCunsumable()
    {
        Transform ally = (Instantiate(prefabElemental, transform.position + Vector3.right, Quaternion.identity) as GameObject).transform;
        ally.parent = transform.parent;
    }
}
