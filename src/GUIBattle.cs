using UnityEngine;

/// <summary>
/// The battle HUD. The scene fills the widgets; infoBattle drives them through "use".
/// </summary>
public class GUIBattle : MonoBehaviour
{
    public static GUIBattle use;

    public UIFilledSprite[] filledSkillsDragon;
    public UISlider balanceNextLevelDragon, balanceHealthDragon;
    public UILabel maxBalanceWave, countBalanceWave, currentLevelDragon, textEnergy, healthFinishTargetEnemy, txtKillMonsters, txtTime;

    /// <summary>
    /// 0-2 buy Lookout/ArcanePillar/Cannon, 3 boost, 4 pause, 5-6 dragon skills, 7 spare cooldown
    /// slot, 8 ammunition, 9 healing salve, 10 fireball scroll, 11 energy potion, 12 elemental scroll.
    /// </summary>
    public infoButtonStruct[] buttonsMainPanelBattle;

    /// <summary>
    /// 3-4 turret upgrades, 5-7 skill upgrades.
    /// </summary>
    public infoButtonStruct[] buttonRadialMenu;

    public GameObject butRetEnergyPotion, PanelActiveSkillDragon, PanelSelectTurret, PanelConsumables, PanelTimeandKills;
    public GameObject[] activeObjectsEnterBattle, disableObjectsExitBattle;
    public ParticleSystem effectAddExpDragon, effectLevelUpDragon, effectEnergyAdd, effectEnergyMinus, effectSoulUse;
    public UISprite[] iconSkillsDragon;
    public UISprite iconDragonInfoPanel;
    public exitWindowBattle exitWindowInfo;

    void Awake()
    {
        use = this;
    }
}
