using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of a battle prefab ("Prefabs/InBattle/[Hard|VeryHard]Battle&lt;n&gt;"): its data, its
/// turret placement points and the wave runner.
/// </summary>
public class Battle : MonoBehaviour
{
    [Serializable]
    public class bonusConsumable
    {
        public int countadd;
    }

    [Serializable]
    public class allowElement
    {
        public bool allowed;
    }

    [Serializable]
    public class showElement
    {
        public bool show;
    }

    /// <summary>
    /// The enabled battle.
    /// </summary>
    public static Battle current;
    /// <summary>
    /// An exit or a restart has begun; cleared when a battle is enabled.
    /// </summary>
    public static bool exit;
    public static bool Starting, isVisiblePath;
    public static bool TurretsInput = true;
    public static Transform draggableSkillTrans;
    public static readonly List<UnitEnemy> monsters = new List<UnitEnemy>();
    /// <summary>
    /// The allied units, kept by each TurretUnit while it is enabled.
    /// </summary>
    public static TurretUnit[] mans = new TurretUnit[0];
    private static readonly List<GameObject> leftovers = new List<GameObject>();

    public Vector3 positionCamera;
    public float sizeCamera;
    public int _maxHealthFTE;
    public int startCountEnergy;
    public int countAllWavesBattle;
    /// <summary>
    /// Waves still to run.
    /// </summary>
    public int balanceAllWavesBattle;
    public float timeWave = 20f;
    /// <summary>
    /// 0 ammunition, 1 healing salve, 2 fireball scroll, 3 energy potion, 4 spell book.
    /// </summary>
    public bonusConsumable[] bonusconsumables;
    public int finishAwardBonus;
    public bool isShowActiveSkillDragon, isShowPanelSelectTurret, isShowPanelConsumables;
    public Transform finishEffectCopy, targetFinishTeleport;
    public GameObject finishEffectDestroy;
    /// <summary>
    /// By Turret.listSubTypeTurret.
    /// </summary>
    public allowElement[] allowedUpgradeTurret;
    /// <summary>
    /// By infoBattle.listActiveElements.
    /// </summary>
    public showElement[] showActiveElements;
    public allowElement[] allowedActiveElements;
    public Transform[] pointsTurret;
    /// <summary>
    /// Progress towards the end of the waves, 0..1.
    /// </summary>
    public float effectFinishRate;

    private Turret[] turrets;
    private bool _showPoints;

    public static bool isPlay { get { return current && !exit; } }
    public static bool finish { get { return !isPlay; } }
    public static int maxHealthFTE { get { return current ? current._maxHealthFTE : 0; } }

    /// <summary>
    /// A leftover of the battle, such as a firework, to be destroyed with it.
    /// </summary>
    public static GameObject addRemove { set { leftovers.Add(value); } }

    /// <summary>
    /// The best difficulty won (1-3) of the battle being played, 0 when never won. Kept in the
    /// player's profile.
    /// </summary>
    public int LevelMaxWin
    {
        get
        {
            int level;
            Player.levelsMaxWin.TryGetValue(mTeleport.selectBattleIndex, out level);
            return level;
        }
        set { Player.levelsMaxWin[mTeleport.selectBattleIndex] = value; }
    }

    public bool showPoints
    {
        get { return _showPoints; }
        set
        {
            _showPoints = value;
            for (int i = 0; i < pointsTurret.Length; i++)
            {
                pointsTurret[i].gameObject.active = value;
            }
        }
    }

    public int countFreePointsTurret
    {
        get
        {
            int count = 0;
            for (int i = 0; i < turrets.Length; i++)
            {
                if (!turrets[i]) { count++; }
            }
            return count;
        }
    }

    void Awake()
    {
        turrets = new Turret[pointsTurret.Length];
        Transform dragon = (Instantiate(infoBattle.prefabDragon(mTeleport.selectDragonIndex), transform.position, Quaternion.identity) as GameObject).transform;
        dragon.parent = transform;
    }

    void OnEnable()
    {
        current = this;
        exit = false;
        StartCoroutine(RunWaves());
        StartCoroutine(RunClock());
    }

    void OnDisable()
    {
        if (current == this)
        {
            current = null;
        }
        for (int i = 0; i < leftovers.Count; i++)
        {
            Destroy(leftovers[i]);
        }
        leftovers.Clear();
    }

    /// <summary>
    /// Reports the waves to run once the battle's entry has reset the counters (a battle is enabled
    /// as it is loaded, before that), then launches a wave every timeWave seconds until none is left.
    /// </summary>
    private IEnumerator RunWaves()
    {
        yield return null;
        infoBattle.OnEnableBattle(startCountEnergy, _maxHealthFTE, balanceAllWavesBattle);
        while (balanceAllWavesBattle > 0)
        {
            yield return new WaitForSeconds(timeWave);
            balanceAllWavesBattle--;
            infoBattle.updateCounterRunningWaves();
            infoBattle.BalanceWavesUpdate(balanceAllWavesBattle);
        }
    }

    /// <summary>
    /// The battle's clock on the HUD, from the battle's start to its exit; the turret or skill
    /// being placed follows the pointer on each of these frames.
    /// </summary>
    private IEnumerator RunClock()
    {
        float played = 0f;
        while (isPlay)
        {
            yield return null;
            played += Time.deltaTime;
            infoBattle.timeShow = played;
            if (draggableSkillTrans) { ActiveDraggedUpdate(); }
        }
    }

    public void resetIndexAllWavesBattle()
    {
        balanceAllWavesBattle = countAllWavesBattle;
    }

    /// <summary>
    /// A click on a free placement point while a turret is being placed puts it there and pays for
    /// it. The click that picked the turret up, before timeSetActive, is not one.
    /// </summary>
    public void PlaceTurret(int point)
    {
        if (!infoBattle.turretSet || turrets[point] || Time.realtimeSinceStartup < infoBattle.timeSetActive)
        {
            return;
        }
        Turret turret = Turret.selected;
        turrets[point] = turret;
        turret.transform.parent = pointsTurret[point];
        turret.transform.localPosition = Vector3.zero;
        infoBattle.Energy(-infoBattle.CostTurret(Turret.typeInstant), turret.transform.position);
        infoBattle.resetSetActiveObject = true;
        Turret.selected = null;
    }

    public void damageActiveBattleObjects(float damage, float radius, Vector3 pos)
    {
        for (int i = 0; i < turrets.Length; i++)
        {
            if (turrets[i] && Vector3.Distance(pos, turrets[i].transform.position) <= radius)
            {
                turrets[i].Damage(damage);
            }
        }
    }

    /// <summary>
    /// Keeps the dragged object's offset from the pointer: its position as spawned.
    /// </summary>
    public static void OffsetDraggableUpdate()
    {
        infoBattle.offset = draggableSkillTrans.position;
    }

    public void ActiveDraggedUpdate()
    {
        draggableSkillTrans.position = mControl.pointerPosition + infoBattle.offset;
    }

    public static UnitEnemy[] NearnessAllMonsters(Vector3 pos, float radius)
    {
        return monsters.FindAll(m => Vector3.Distance(pos, m.transform.position) <= radius).ToArray();
    }

    public static TurretUnit[] FindAllTurretUnit(Vector3 pos, float radius)
    {
        return Array.FindAll(mans, u => Vector3.Distance(pos, u.transform.position) <= radius);
    }
}
