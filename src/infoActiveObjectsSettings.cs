/*
 * Plain data classes for game settings: turret and allied unit stats, monster skills, active
 * dragon skills, turret skill prices and consumables. The outer class only groups them, and each
 * nested class is marked Serializable so the engine can store it as a field of another object.
 * Other code reaches them through references it holds, such as Turret.settings,
 * TurretUnit.settings and battleDragon's skill properties, which read infoBattle.skillsDragon. The
 * only behaviour is UnitTurret's copy constructor.
 */
using System;

/// <summary>
/// Settings data as the inspector holds it: turrets, units, monsters and the skills and
/// consumables that infoBattle hands out.
/// </summary>
public class infoActiveObjectsSettings
{
    /// <summary>
    /// Turret.OnClick passes cost from here to infoBattle.initPanelTurret when a turret's radial
    /// menu opens.
    /// </summary>
    [Serializable]
    public class Turret
    {
        public string name;
        public int cost;
        public float radiusAttacs;
        public bool allowUpgrade;
        public string spriteName;
    }

    [Serializable]
    public class UnitTurret
    {
        public string name;
        public string nametypedamage;
        public TypeImpactInBattle typedamage;

        public UnitTurret() { }

        /// <summary>
        /// Copies the three fields one by one; they are strings and an enum, so a later change to
        /// either object leaves the other as it was.
        /// </summary>
        public UnitTurret(UnitTurret other)
        {
            name = other.name;
            nametypedamage = other.nametypedamage;
            typedamage = other.typedamage;
        }
    }

    [Serializable]
    public class Monstr
    {
        public string name;
    }

    [Serializable]
    public class skillActive
    {
        public int Cost;
        public float timePeriod;
    }

    [Serializable]
    public class skillInfo
    {
        public skillActive summonHunterMinion;
        public skillActive rockToss;
        public skillActive vortex;
    }

    /// <summary>
    /// These ten classes have no fields, and several settingsSkillsMonsters fields can share one,
    /// as the five leave-monsters fields share smLeaveMonsters.
    /// </summary>
    [Serializable] public class smLeaveSplashBomb { }
    [Serializable] public class smJarHealth { }
    [Serializable] public class smLeaveCrystals { }
    [Serializable] public class smTeleporting { }
    [Serializable] public class smTurretSwitchOff { }
    [Serializable] public class smGrowth { }
    [Serializable] public class smEggs { }
    [Serializable] public class smAura { }
    [Serializable] public class smShield { }
    [Serializable] public class smLeaveMonsters { }

    [Serializable]
    public class smBloodLust
    {
        /// <summary>
        /// Both initiators are Monsters values, so any of the five monster kinds can be chosen for
        /// either.
        /// </summary>
        public Monsters firstInitiatorMonster;
        public Monsters secondInitiatorMonster;
    }

    [Serializable]
    public class settingsSkillsMonsters
    {
        public smLeaveSplashBomb bombAcidCrab;
        public smJarHealth jarVine;
        public smLeaveCrystals crystalsEGenius;
        public smTeleporting teleportingEGenius;
        public smTurretSwitchOff turretSwitchOffEWizard;
        public smGrowth generatorGrowth;
        public smEggs summonerEggs;
        public smAura auraMinion;
        public smShield shieldTortoise;
        /// <summary>
        /// One leave-monsters entry per Monsters value, in the enum's order: Spider, PoisonSpider,
        /// EvilGenius, EvilWizard, AntiMage.
        /// </summary>
        public smLeaveMonsters leaveMonstersSpider;
        public smLeaveMonsters leaveMonstersPoisonSpider;
        public smLeaveMonsters leaveMonstersEGenius;
        public smLeaveMonsters leaveMonstersEWizard;
        public smLeaveMonsters leaveMonstersAntiMage;
        /// <summary>
        /// Normal and high blood lust share one type, so they differ only in the two monsters each
        /// names.
        /// </summary>
        public smBloodLust normalBloodLust;
        public smBloodLust highBloodLust;
    }

    /// <summary>
    /// cost[n] is the price of skill level n; level 0 comes with the turret.
    /// </summary>
    [Serializable]
    public class skillTurret
    {
        /// <summary>
        /// Turret.upgradeSkill stops at level 2, so from level 0 a skill is bought at cost[1] and
        /// then at cost[2].
        /// </summary>
        public int[] cost;
    }

    [Serializable]
    public class settingsSkillsTurrets
    {
        /// <summary>
        /// The 18 fields follow the order of Turret.infoLevelSkill, so skill index n (1-18) is the
        /// nth field here too, for example index 4 is catcherPoison.
        /// </summary>
        public skillTurret shooterThomsWave;
        public skillTurret dartGlazier;
        public skillTurret dartZeroCold;
        public skillTurret catcherPoison;
        public skillTurret catcherSleepyHollow;
        public skillTurret catcherTrapper;
        public skillTurret captainWarCry;
        public skillTurret commanderSixthSense;
        public skillTurret commanderSlam;
        public skillTurret golemVengeance;
        public skillTurret golemAdvancedReciept;
        public skillTurret commanderMechanizedAttack;
        public skillTurret rocketTacticalCharge;
        public skillTurret rocketBarrage;
        public skillTurret rocketHalfLife;
        public skillTurret siegerImmolate;
        public skillTurret siegerCatapult;
        public skillTurret siegerSchrapnel;
    }

    /// <summary>
    /// timePeriod is the button's cooldown and time the length of the effect, both in seconds.
    /// </summary>
    [Serializable]
    public class consumable
    {
        public float timePeriod;
        public float time;
        public float health;
        public int Energy;
    }

    [Serializable]
    public class consumablesInfo
    {
        public consumable SoulShots;
        public consumable HealthPotion;
        public consumable FireballScroll;
        public consumable EnergyPotion;
        public consumable ElementalScroll;
    }
}
