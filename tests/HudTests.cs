/*
 * Tests the battle HUD and infoBattle's helpers: energy with its clamp, popup and timed payments,
 * the buy, radial-menu and potion buy-back buttons that follow energy, target health and its hint,
 * tooltips, the settings tables and lookups, dragon level and sliders, one-off effects and their
 * lifetimes, camera shake, the damage curve, the clock, kills, and the swap between battle and
 * island HUD. Several tests enter no battle, to check setters that write straight to gui. Spawned,
 * added to effect prefabs by TrackClonesOf, keeps a list of live clones so tests can count the
 * effects spawned and see when each is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HudTests : BattleTest
{
    /// <summary>
    /// The list is static, so it is cleared before tagging to keep earlier tests' clones out of the
    /// count; the component is added to the loaded prefab so every clone made from it carries one.
    /// </summary>
    private static void TrackClonesOf(params string[] prefabs)
    {
        Spawned.live.Clear();
        foreach (string path in prefabs)
        {
            (Resources.Load(path, typeof(GameObject)) as GameObject).AddComponent<Spawned>();
        }
    }

    [Fact]
    public void EnergyIsSpentAndAddedAndTheBuyButtonsFollowIt()
    {
        Enter(1);
        // 500 - 380 = 120 covers only the first buy (cost 100); adding 30 makes 150, which covers
        // the 130 and 150 buys too.
        infoBattle.Energy(-380);
        Assert.Equal(120, infoBattle.energy);
        Assert.Equal("120", gui.textEnergy.text);
        Assert.Equal(new[] { true, false, false }, BuyButtonsEnabled());

        infoBattle.energy += 30;
        Assert.Equal("150", gui.textEnergy.text);
        Assert.Equal(new[] { true, true, true }, BuyButtonsEnabled());
    }

    [Fact]
    public void EnergyIsClampedAtZero()
    {
        Enter(1);
        // 500 - 600 clamps to 0 and not -100; setting the field directly clamps as well.
        infoBattle.Energy(-600);
        Assert.Equal(0, infoBattle.energy);
        Assert.Equal("0", gui.textEnergy.text);
        infoBattle.energy = -5;
        Assert.Equal(0, infoBattle.energy);
        Assert.Equal(new[] { false, false, false }, BuyButtonsEnabled());
    }

    [Fact]
    public void EnergyShowsAPopupOnlyWhenGivenAPosition()
    {
        Enter(1);
        // With no position no popup shows; with one it shows "+25" at that point.
        infoBattle.Energy(25);
        Assert.False(AwardsShow.use.popup.active);

        infoBattle.Energy(25, new Vector3(2f, 0f, 3f));
        Assert.True(AwardsShow.use.popup.active);
        Assert.Equal("+25", AwardsShow.use.text.text);
        Assert.Equal(new Vector3(2f, 0f, 3f), AwardsShow.use.popup.transform.position);
    }

    [Fact]
    public void AddTimeEnergyPaysInQuarterSecondTicksAndTopsUpTheShortfall()
    {
        Enter(1);
        // 25 over 5 s rounds to 1 a tick: the ticks fall short of 25.
        scene.controller.AddTimeEnergy(5f, 25);
        Play(1.1f);
        Assert.Equal(504, infoBattle.energy);
        Play(4.5f);
        Assert.Equal(525, infoBattle.energy);
        Assert.Equal("525", gui.textEnergy.text);
    }

    [Fact]
    public void TheOpenRadialMenuButtonsFollowTheEnergy()
    {
        Enter(1);
        // Clicking the placed Lookout opens the radial menu; its button 3 needs 120 energy.
        Place(Turret.listTurret.Lookout, 0).OnClick();
        infoBattle.energy = 119;
        Assert.False(gui.buttonRadialMenu[3].myCol.enabled);
        infoBattle.energy = 120;
        Assert.True(gui.buttonRadialMenu[3].myCol.enabled);

        // With resetSetActiveObject set, changing energy leaves the menu button as it was.
        infoBattle.resetSetActiveObject = true;
        infoBattle.energy = 0;
        Assert.True(gui.buttonRadialMenu[3].myCol.enabled);
    }

    [Fact]
    public void ThePotionBuyBackButtonShowsAfterFivePlayedMinutesWhileEnergyCoversFourPotions()
    {
        Enter(1);
        // Under five played minutes 450 is not enough; afterwards 400, four times a potion's 100,
        // shows the button.
        infoBattle.energy = 450;
        Assert.False(gui.butRetEnergyPotion.active);

        Play(300f);
        infoBattle.energy = 400;
        Assert.True(gui.butRetEnergyPotion.active);
        infoBattle.energy = 399;
        Assert.False(gui.butRetEnergyPotion.active);
    }

    [Fact]
    public void StatePanelBuyTurretBlocksTheBuyButtonsUntilReleased()
    {
        Enter(1);
        infoBattle.energy = 120;
        // A false state disables all three buy buttons even at 500; setting it true rechecks them
        // against the 120 then held.
        infoBattle.statePanelBuyTurret = false;
        Assert.False(infoBattle.statePanelBuyTurret);
        infoBattle.energy = 500;
        Assert.Equal(new[] { false, false, false }, BuyButtonsEnabled());

        infoBattle.energy = 120;
        infoBattle.statePanelBuyTurret = true;
        Assert.True(infoBattle.statePanelBuyTurret);
        Assert.Equal(new[] { true, false, false }, BuyButtonsEnabled());
    }

    [Fact]
    public void ReturnEnergyPotionBuysOneBackForFourTimesItsEnergy()
    {
        Enter(1);
        // At 399 the buy-back is refused and nothing changes; at 450 it costs 400, leaving 50, and
        // the count goes from 3 to 4.
        infoBattle.energy = 399;
        infoBattle.ReturnEnergyPotion();
        Assert.Equal(3, gui.buttonsMainPanelBattle[11].value);
        Assert.Equal(399, infoBattle.energy);

        infoBattle.energy = 450;
        infoBattle.ReturnEnergyPotion();
        Assert.Equal("4", gui.buttonsMainPanelBattle[11].myText.text);
        Assert.Equal(50, infoBattle.energy);
    }

    [Fact]
    public void DamageToTheTargetShowsItsRemainingHealth()
    {
        Enter(1);
        Assert.True(infoBattle.isFullHealthPrincess);
        // From 20 health, 3 damage leaves 17 and emits one particle on sWin.effects[6]; damage
        // past the health shows 0 and ends isLifeFTE.
        infoBattle.damageFTE = 3;
        Assert.Equal("17", gui.healthFinishTargetEnemy.text);
        Assert.Equal(1, sWin.effects[6].particleCount);
        Assert.False(infoBattle.isFullHealthPrincess);
        Assert.True(infoBattle.isLifeFTE);

        infoBattle.damageFTE = 25;
        Assert.Equal("0", gui.healthFinishTargetEnemy.text);
        Assert.False(infoBattle.isLifeFTE);
    }

    [Fact]
    public void TheTargetHintShowsOnceWhenHealthDropsUnderFifteen()
    {
        Enter(1);
        scene.adviser.text = "before";
        // A damage of 5 leaves the adviser alone, 6 brings the hint, and 7 afterwards does not
        // repeat it.
        infoBattle.damageFTE = 5;
        Assert.Equal("before", scene.adviser.text);
        infoBattle.damageFTE = 6;
        Assert.StartsWith("Не забывайте", scene.adviser.text);

        scene.adviser.text = "after";
        infoBattle.damageFTE = 7;
        Assert.Equal("after", scene.adviser.text);
    }

    [Fact]
    public void GetInfoToolTipDescribesTurretsUnitsAndTheActiveDragonSkill()
    {
        Enter(1);
        // Each lookup gives text ids plus formatted values, such as the Cannon's 18-24 damage.
        mTooltip.InfoWriteIn cannon = infoBattle.GetInfoToolTip(mTooltip.typeMain.Turret, "Cannon");
        Assert.Equal((179, 197, "18-24"), (cannon.idTitle, cannon.idText, cannon.value1));
        mTooltip.InfoWriteIn captain = infoBattle.GetInfoToolTip(mTooltip.typeMain.TurretUnit, "Captain");
        Assert.Equal((311, "10-15", 315), (captain.idTitle, captain.value1, captain.id3));
        // The active skill is found by its button collider name; value3 is its 30 s cooldown, as
        // the button shows.
        mTooltip.InfoWriteIn minion = infoBattle.GetInfoToolTip(mTooltip.typeMain.DragonSkillActive, "Bt_12");
        Assert.Equal((267, "30 s"), (minion.idTitle, minion.value3));
    }

    [Fact]
    public void TurretSkillTooltipFollowsTheSkillLevelInTheRadialMenu()
    {
        Enter(1);
        infoBattle.energy = 1000;
        Turret turret = Place(Turret.listTurret.Lookout, 0);
        // Two upgrades first; each later click rebuilds the menu, whose ThomsWave tooltip gives
        // 5-10, 15-20 and 25-30 in turn.
        for (int i = 0; i < 2; i++)
        {
            turret.OnClick();
            infoBattle.TurretUpgrade(turret, 0, true);
        }
        foreach (string damage in new[] { "5-10", "15-20", "25-30" })
        {
            turret.OnClick();
            Assert.Equal(damage, infoBattle.GetInfoToolTip(mTooltip.typeMain.TurretSkillUpgrade, "ThomsWave").value1);
            infoBattle.TurretUpgrade(turret, 0, false);
        }
    }

    [Fact]
    public void TurretSkillTooltipsShowTheirThirdTier()
    {
        Enter(1);
        Turret turret = Place(Turret.listTurret.Lookout, 0);
        // Skill levels set to 2 and the panel built through initPanelTurret for a subtype give
        // each skill's third-tier value.
        turret.levelSkill.Glazier = turret.levelSkill.Immolate = 2;
        Turret.selected = turret;
        infoBattle.initPanelTurret(0, 0, Turret.listTurret.Lookout, Turret.listSubTypeTurret.FreezeDart);
        Assert.Equal("21%", infoBattle.GetInfoToolTip(mTooltip.typeMain.TurretSkillUpgrade, "Glazier").value1);
        infoBattle.initPanelTurret(0, 0, Turret.listTurret.Cannon, Turret.listSubTypeTurret.SiegerSuper);
        Assert.Equal("30/s", infoBattle.GetInfoToolTip(mTooltip.typeMain.TurretSkillUpgrade, "Immolate").value1);
        Assert.Equal(360, infoBattle.GetInfoToolTip(mTooltip.typeMain.TurretSkillUpgrade, "Schrapnel").idText);
    }

    [Fact]
    public void PassiveSkillTooltipFollowsTheDragonAndItsSkillLevel()
    {
        // The same passive icon id gives a different title and value for each dragon.
        var expected = new[] { (typeDragon.Hunter, 259, "100"), (typeDragon.Boulder, 524, "30"), (typeDragon.Lightning, 526, "150") };
        foreach ((typeDragon dragon, int title, string value) in expected)
        {
            mTeleport.selectDragonIndex = (int)dragon;
            Enter(1);
            mTooltip.InfoWriteIn info = infoBattle.GetInfoToolTip(mTooltip.typeMain.DragonSkillPassive, "Skill_ico1");
            Assert.Equal((title, value), (info.idTitle, info.value1));
        }
    }

    [Fact]
    public void GetInfoToolTipIsEmptyForAnUnknownId()
    {
        Enter(1);
        foreach (mTooltip.typeMain type in new[] { mTooltip.typeMain.Turret, mTooltip.typeMain.DragonSkillPassive })
        {
            mTooltip.InfoWriteIn info = infoBattle.GetInfoToolTip(type, "Unknown");
            // An unknown id gives -1 for title, text and id1, 0 for id2 and id3, and empty values.
            Assert.Equal((-1, -1, -1, 0, 0), (info.idTitle, info.idText, info.id1, info.id2, info.id3));
            Assert.Equal(string.Empty, info.value1 + info.value2 + info.value3);
        }
    }

    [Fact]
    public void SettingsUpdatesAreStoredAtTheSlotOfTheirName()
    {
        // Each setting goes to the slot of its name and is kept as the same instance; the unit's
        // "Fire" becomes TypeImpactInBattle.Fire, and the stored cost of 175 then shows on buy
        // button 2.
        var cannon = new infoActiveObjectsSettings.Turret { name = "Cannon", cost = 175 };
        scene.controller.TurretInfoSettingsUpdate(cannon);
        scene.controller.UnitUpdateInfo(new infoActiveObjectsSettings.UnitTurret { name = "GolemMk1", nametypedamage = "Fire" });
        Assert.Same(cannon, infoBattle.GetTurretSetting(Turret.listSubTypeTurret.Cannon));
        Assert.Equal(TypeImpactInBattle.Fire, infoBattle.settingsUpdateUnitTurret(TurretUnit.listType.GolemMk1).typedamage);

        Enter(1);
        Assert.Equal(175, gui.buttonsMainPanelBattle[2].value);
    }

    [Fact]
    public void SettingsWithAnEmptyNameAreOnlyWarnedAbout()
    {
        // The console is captured so the warnings can be counted: each empty name writes one, and
        // nothing is stored, so the Lookout still costs 100.
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        scene.controller.UnitUpdateInfo(new infoActiveObjectsSettings.UnitTurret { name = "", nametypedamage = "Fire" });
        scene.controller.TurretInfoSettingsUpdate(new infoActiveObjectsSettings.Turret { name = "", cost = 1 });
        System.Console.SetOut(console);
        Assert.Equal(2, log.ToString().Split("Warning:").Length - 1);
        Assert.Equal(100, infoBattle.GetTurretSetting(Turret.listSubTypeTurret.Lookout).cost);
    }

    [Fact]
    public void SettingsUpdateUnitTurretGivesACopy()
    {
        // Changes to the returned copy leave the stored Captain as it was.
        infoActiveObjectsSettings.UnitTurret copy = infoBattle.settingsUpdateUnitTurret(TurretUnit.listType.Captain);
        copy.name = "Changed";
        copy.typedamage = TypeImpactInBattle.Poison;
        infoActiveObjectsSettings.UnitTurret stored = infoBattle.settingsUpdateUnitTurret(TurretUnit.listType.Captain);
        Assert.Equal(("Captain", TypeImpactInBattle.Physical), (stored.name, stored.typedamage));
    }

    [Fact]
    public void LookupsFindByIndexOrNameAndGiveNullOutside()
    {
        // An index past the three dragons or the five enemies, an unknown monster name or the None
        // subtype gives null.
        Assert.Equal("Boulder", infoBattle.prefabDragon((int)typeDragon.Boulder).name);
        Assert.Null(infoBattle.prefabDragon(3));
        Assert.Equal("EvilGenius", infoBattle.instantEnemy((int)Monsters.EvilGenius).name);
        Assert.Null(infoBattle.instantEnemy(-1));
        Assert.Null(infoBattle.instantEnemy(5));
        Assert.Equal("EvilWizard", infoBattle.getSettingsTypeMonster("EvilWizard").name);
        Assert.Null(infoBattle.getSettingsTypeMonster("Dragon"));
        Assert.Null(infoBattle.GetTurretSetting(Turret.listSubTypeTurret.None));
    }

    [Fact]
    public void MonsterSkillSettingsGoToTheMonstersThatUseThem()
    {
        // Each skill from skillsMonsters is handed out as the same instance to the monsters that
        // use it.
        infoActiveObjectsSettings.settingsSkillsMonsters skills = scene.controller.skillsMonsters;
        Assert.Same(skills.bombAcidCrab, infoBattle.splashBomb);
        Assert.Same(skills.shieldTortoise, infoBattle.shieldEffect);
        Assert.Same(skills.leaveMonstersEWizard, infoBattle.leaveMonstersInfo(Monsters.EvilWizard));
        Assert.Null(infoBattle.leaveMonstersInfo((Monsters)99));
        // bloodLustInfo gives two entries: the normal setting in the first, the high one in the
        // second, both null for a monster with neither.
        Assert.Equal(new[] { skills.normalBloodLust, null }, infoBattle.bloodLustInfo(Monsters.PoisonSpider));
        Assert.Equal(new[] { null, skills.highBloodLust }, infoBattle.bloodLustInfo(Monsters.EvilGenius));
        Assert.Equal(new infoActiveObjectsSettings.smBloodLust[2], infoBattle.bloodLustInfo(Monsters.AntiMage));
    }

    [Fact]
    public void EnableSkillMonsterSetsEveryEnemyPrefab()
    {
        // One assignment writes the state to all five enemy prefabs.
        scene.controller.enableSkillMonster = 2;
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(2, infoBattle.instantEnemy(i).stateEnableSkill);
        }
    }

    [Fact]
    public void LevelDragonShowsTheLevelFromOneAndPlaysTheLevelUpOnlyInPlay()
    {
        // The level shows one more than the value set; the level-up effect plays only inside a
        // battle.
        infoBattle.levelDragon = 2;
        Assert.Equal("2", gui.currentLevelDragon.text);
        Assert.False(gui.effectLevelUpDragon.isPlaying);

        Enter(1);
        infoBattle.levelDragon = 0;
        Assert.Equal("1", gui.currentLevelDragon.text);
        Assert.True(gui.effectLevelUpDragon.isPlaying);
    }

    [Fact]
    public void DragonSlidersShowTheirValueUpToOne()
    {
        // Each slider shows its value, clamped at 1.
        infoBattle.updateSliderHealthDragon = 0.4f;
        infoBattle.updateSliderNextLevelDragon = 0.25f;
        Assert.Equal((0.4f, 0.25f), (gui.balanceHealthDragon.sliderValue, gui.balanceNextLevelDragon.sliderValue));
        infoBattle.updateSliderHealthDragon = 1.5f;
        infoBattle.updateSliderNextLevelDragon = 3f;
        Assert.Equal((1f, 1f), (gui.balanceHealthDragon.sliderValue, gui.balanceNextLevelDragon.sliderValue));
    }

    [Fact]
    public void PlayEffectEmitAndPlayEffectEnergyPlayTheirEffect()
    {
        // Value 0 emits one add-exp particle and 1 plays the level-up; each energy flag emits one
        // particle, on the add effect for true and on the minus effect for false.
        infoBattle.playEffectEmit = 0;
        Assert.Equal(1, gui.effectAddExpDragon.particleCount);
        Assert.False(gui.effectLevelUpDragon.isPlaying);
        infoBattle.playEffectEmit = 1;
        Assert.True(gui.effectLevelUpDragon.isPlaying);

        infoBattle.PlayEffectEnergy = true;
        infoBattle.PlayEffectEnergy = false;
        infoBattle.PlayEffectEnergy = false;
        Assert.Equal((1, 2), (gui.effectEnergyAdd.particleCount, gui.effectEnergyMinus.particleCount));
    }

    [Fact]
    public void PlayEffectAttachesLevelUpAndCriticalToTheirParentForAWhile()
    {
        // Adding the unit to scene.roots lets Dispose destroy it.
        GameObject unit = new GameObject("Unit");
        scene.roots.Add(unit);
        unit.transform.position = new Vector3(5f, 0f, 5f);
        TrackClonesOf("Prefabs/Effects/LevelUp", "Prefabs/Effects/Critical");

        // The unknown name spawns nothing; LevelUp sits 1.5 above its parent and Critical at the
        // parent's position.
        infoBattle.PlayEffect("LevelUp", unit.transform);
        infoBattle.PlayEffect("Critical", unit.transform);
        infoBattle.PlayEffect("Unknown", unit.transform);
        Assert.Equal(2, Spawned.live.Count);
        Assert.All(Spawned.live, effect => Assert.Same(unit.transform, effect.transform.parent));
        Assert.Equal(new Vector3(5f, 1.5f, 5f), Spawned.live[0].transform.position);
        Assert.Equal(new Vector3(5f, 0f, 5f), Spawned.live[1].transform.position);

        // Critical is gone by 3.1 s and LevelUp by 4.6 s.
        Play(3.1f);
        Assert.Equal("LevelUp(Clone)", Assert.Single(Spawned.live).name);
        Play(1.5f);
        Assert.Empty(Spawned.live);
    }

    [Fact]
    public void AddFireworkLastsItsLifetimeAtAPlaceOrInFrontOfTheCamera()
    {
        TrackClonesOf("Prefabs/Skills/Skill59");
        // With a place the firework stands there; without one it hangs under the world camera at a
        // fixed local offset.
        infoBattle.AddFirework(1f, new Vector3(4f, 0f, 4f));
        GameObject onCamera = infoBattle.AddFirework(2f);
        Assert.Equal(new Vector3(4f, 0f, 4f), Spawned.live[0].transform.position);
        Assert.Same(msCamera.transfromWorld, onCamera.transform.parent);
        Assert.Equal(new Vector3(-0.40833f, -4.11851f, 21.799f), onCamera.transform.localPosition);

        // Each lasts its lifetime: the 1 s firework is gone by 1.1 s and the 2 s one by 2.1 s.
        Play(1.1f);
        Assert.Same(onCamera, Assert.Single(Spawned.live).gameObject);
        Play(1f);
        Assert.Empty(Spawned.live);
    }

    [Fact]
    public void EffectShakeCameraShakesAndPutsTheCameraBack()
    {
        Transform camera = msCamera.transfromWorld;
        Vector3 start = camera.position = new Vector3(0f, 20f, -10f);
        // A fixed seed makes the shake repeatable; 0.5 s after a second shake the camera is back
        // at its start.
        UnityEngine.Random.InitState(5);
        infoBattle.effectShakeCamera(1f);
        Play(0.2f);
        Assert.NotEqual(start, camera.position);

        infoBattle.effectShakeCamera(1f);
        Play(0.5f);
        Assert.Equal(start, camera.position);
    }

    [Fact]
    public void KefDamageRisesLogarithmicallyFromZeroToOne()
    {
        // 0 at 0, 0.1135 at 1 to four decimals, and exactly 1 at 500.
        Assert.Equal(0f, infoBattle.kefDamage(0f));
        Assert.Equal(0.1135, infoBattle.kefDamage(1f), 4);
        Assert.Equal(1f, infoBattle.kefDamage(500f));
    }

    [Fact]
    public void TimeShowShowsHoursMinutesAndSeconds()
    {
        // 3900 s is 1 h 5 min, or 65 minutes; 45296.7 s is 12 h 34 min 56.7 s, shown with the
        // fraction dropped.
        infoBattle.timeShow = 3900f;
        Assert.Equal("01:05:00", gui.txtTime.text);
        Assert.Equal(65, infoBattle.playedMinutes);
        infoBattle.timeShow = 45296.7f;
        Assert.Equal("12:34:56", gui.txtTime.text);
    }

    [Fact]
    public void KillMonstersCountsEachKill()
    {
        Enter(1);
        Assert.Equal("0", gui.txtKillMonsters.text);
        // Each call adds one to the count shown.
        infoBattle.killMonsters();
        infoBattle.killMonsters();
        Assert.Equal("2", gui.txtKillMonsters.text);
    }

    [Fact]
    public void StateGUIControlObjectsSwapsTheBattleAndIslandHUD()
    {
        Enter(1);
        GameObject[] panels = { gui.PanelActiveSkillDragon, gui.PanelSelectTurret, gui.PanelConsumables };
        Assert.True(gui.activeObjectsEnterBattle[0].active);
        Assert.False(gui.disableObjectsExitBattle[0].active);
        Assert.All(panels, panel => Assert.True(panel.active));

        // False hides the battle objects and the three panels and shows the island ones; true
        // brings the panels back.
        infoBattle.stateGUIControlObjects = false;
        Assert.False(gui.activeObjectsEnterBattle[0].active);
        Assert.True(gui.disableObjectsExitBattle[0].active);
        Assert.All(panels, panel => Assert.False(panel.active));

        infoBattle.stateGUIControlObjects = true;
        Assert.All(panels, panel => Assert.True(panel.active));
    }

    /// <summary>
    /// OnEnable and OnDisable keep the static list in step with the live clones, so a destroyed
    /// effect leaves the list.
    /// </summary>
    public class Spawned : MonoBehaviour
    {
        public static readonly List<Spawned> live = new List<Spawned>();

        void OnEnable() { live.Add(this); }

        void OnDisable() { live.Remove(this); }
    }
}
