using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A turret on the battle field.
/// </summary>
public class Turret : MonoBehaviour
{
    /// <summary>
    /// The buy buttons 0-2 in this order. Every name is also a listSubTypeTurret name.
    /// </summary>
    public enum listTurret
    {
        None = -1,
        Lookout = 0,
        ArcanePillar = 1,
        Cannon = 2
    }

    /// <summary>
    /// The value is the slot in infoBattle's turret settings and turret prefabs.
    /// </summary>
    public enum listSubTypeTurret
    {
        None = -1,
        Lookout, Watchtower, FreezeShooter, Catcher, FreezeDart, CatcherSuper,
        ArcanePillar, ArcanePillarSuper, Captain, Golem, Commander, Golems,
        Cannon, CannonSuper, Sieger, Rockets, SiegerSuper, RocketArtillery
    }

    /// <summary>
    /// Levels 0-2 of the turret skills, in the order of their skill index 1-18.
    /// </summary>
    [Serializable]
    public class infoLevelSkill
    {
        public int IceThomsWave, Glazier, ZeroCold, Poison, SleepyHollow, Trapper, WarCry, SixthSense, Slam,
            Vengeance, AdvancedReciept, MechanizedAttack, TacticalCharge, Barrage, HalfLife, Immolate, Catapult, Schrapnel;
    }

    /// <summary>
    /// The type being placed.
    /// </summary>
    public static listTurret typeInstant = listTurret.None;
    /// <summary>
    /// The turret being placed, or the one whose radial menu is open.
    /// </summary>
    public static Turret selected;

    public listTurret type;
    public listSubTypeTurret subtype;
    public infoActiveObjectsSettings.Turret settings;
    public infoLevelSkill levelSkill = new infoLevelSkill();
    public bool auraEffectImpact;
    public float[] changeInfo;
    public float health;
    /// <summary>
    /// The turret's model.
    /// </summary>
    public Transform detail;

    /// <summary>
    /// Raises the level of skill index (1-18) by one, to 2 at most, and returns it.
    /// </summary>
    public int upgradeSkill(int index)
    {
        // The fields are declared in skill index order.
        FieldInfo field = typeof(infoLevelSkill).GetFields()[index - 1];
        int level = Math.Min((int)field.GetValue(levelSkill) + 1, 2);
        field.SetValue(levelSkill, level);
        return level;
    }

    public void upgradeSkillTurretUnit(int index)
    {
        GetComponent<ArcanePillar>().unit.levelSkill[index - 1] = upgradeSkill(index);
    }

    public void ReplaceDetailTurret(Transform newDetail)
    {
        if (detail)
        {
            Destroy(detail.gameObject);
        }
        newDetail.parent = transform;
        newDetail.localPosition = Vector3.zero;
        detail = newDetail;
    }

    public void Damage(float damage)
    {
        health -= damage;
    }

    /// <summary>
    /// A click on the turret opens its radial menu, unless a turret is being placed.
    /// </summary>
    public void OnClick()
    {
        if (!Battle.TurretsInput)
        {
            return;
        }
        selected = this;
        sWin.enabledTurretRadialMenu = true;
        infoBattle.initPanelTurret(settings.cost, 0, type, subtype);
    }
}
