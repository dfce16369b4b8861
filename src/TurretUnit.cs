using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An allied unit: a pillar's elemental, captain, commander or golem. It counts among Battle.mans
/// while enabled.
/// </summary>
public class TurretUnit : MonoBehaviour
{
    /// <summary>
    /// The value is the slot in infoBattle's unit settings and unit prefabs.
    /// </summary>
    public enum listType
    {
        None = -1,
        ElementalMk1 = 0,
        ElementalMk2 = 1,
        Captain = 2,
        Commander = 3,
        GolemMk1 = 4,
        GolemMk2 = 5
    }

    public listType subtype;
    public infoActiveObjectsSettings.UnitTurret settings;
    public float health;
    public float armor;
    public bool isDead;
    /// <summary>
    /// Skill levels by the turret's skill index less one.
    /// </summary>
    public int[] levelSkill = new int[18];
    /// <summary>
    /// The unit's model.
    /// </summary>
    public Transform detail;

    void OnEnable()
    {
        Array.Resize(ref Battle.mans, Battle.mans.Length + 1);
        Battle.mans[Battle.mans.Length - 1] = this;
    }

    void OnDisable()
    {
        Battle.mans = Array.FindAll(Battle.mans, u => u != this);
    }

    public void Damage(float damage, TypeImpactInBattle impact)
    {
        health -= damage;
    }

    public void Dead()
    {
        isDead = true;
        Destroy(gameObject);
    }

    public void HealingPotion(float time, float addhealth, float addarmor)
    {
        StartCoroutine(Healing(time, addhealth, addarmor));
    }

    private IEnumerator Healing(float time, float addhealth, float addarmor)
    {
        float t = 0f;
        while (t < time)
        {
            yield return null;
            float step = Math.Min(Time.deltaTime, time - t);
            t += step;
            health += addhealth * step / time;
            armor += addarmor * step / time;
        }
    }

    public void UpgradeUnit(infoActiveObjectsSettings.UnitTurret _settings, Transform newDetail, int[] _levelSkill)
    {
        settings = _settings;
        levelSkill = _levelSkill;
        if (detail)
        {
            Destroy(detail.gameObject);
        }
        newDetail.parent = transform;
        newDetail.localPosition = Vector3.zero;
        detail = newDetail;
    }
}
