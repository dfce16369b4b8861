/*
 * xUnit tests that drive the battle's consumables, dragon skills, turret placement, turret
 * upgrades with their radial menu, and area damage through infoBattle, then check the UI state in
 * gui, sWin and scene and the units' health. Each test starts a battle with Enter, plays time with
 * Play and places turrets with Place, all inherited from BattleTest, and reads buttons by index
 * from the main battle panel or the radial menu. The helpers below wrap those lookups, buy
 * upgrades the way a click does, and spawn enemies under the current battle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Sub = Turret.listSubTypeTurret;

public class ActionTests : BattleTest
{
    /// <summary>
    /// These messages are compared exactly with scene.adviser.text, so they must match the game's
    /// text character for character.
    /// </summary>
    const string NotAvailable = "Не доступно на данный момент";
    const string NoEnergy = "Не хватает энергии.";
    /// <summary>
    /// SlotLit is the background sprite name a highlighted button is expected to show, Slot the
    /// plain one.
    /// </summary>
    const string Slot = "Battle_skill_slot", SlotLit = "Battle_skill_slot_a";
    const Turret.listTurret Lookout = Turret.listTurret.Lookout, Pillar = Turret.listTurret.ArcanePillar;

    static infoButtonStruct Button(int i) => gui.buttonsMainPanelBattle[i];

    static infoButtonStruct Radial(int i) => gui.buttonRadialMenu[i];

    static float X(int radial) => Radial(radial).transform.localPosition.x;

    /// <summary>
    /// Each pass opens the turret's menu by clicking it and buys upgrade row 0; as the tests below
    /// use it, true picks an upgrade and false a skill.
    /// </summary>
    static void Upgrade(Turret turret, int times)
    {
        for (int i = 0; i < times; i++)
        {
            turret.OnClick();
            infoBattle.TurretUpgrade(turret, 0, true);
        }
    }

    static UnitEnemy Monster(Vector3 pos)
    {
        // Instantiate returns the copy of whatever it is given, so the cast holds only if
        // instantEnemy(0) gives a UnitEnemy; the copy is moved under the current battle after it
        // is made.
        UnitEnemy monster = (UnitEnemy)UnityEngine.Object.Instantiate(infoBattle.instantEnemy(0), pos, Quaternion.identity);
        monster.transform.parent = Battle.current.transform;
        return monster;
    }

    [Fact]
    public void HealingSalveHealsAlliesShieldsTheDragonAndCoolsDown()
    {
        Enter(1);
        TurretUnit unit = Place(Pillar, 0).GetComponent<ArcanePillar>().unit;
        infoBattle.ConsumableSet(14);
        battleDragon.current.Damage(100f, TypeImpactInBattle.Physical);
        // Button 9 belongs to the salve; its count text is expected to read 2 right after the use.
        Assert.Equal("2", Button(9).myText.text);
        // After 10.2 seconds the ally is expected at 250 health, within two decimal places, and
        // the dragon at 500 despite the 100 damage dealt just after the salve.
        Play(10.2f);
        Assert.Equal(250f, unit.health, 2);
        Assert.Equal(500f, battleDragon.current.health);
        // A second hit of 100 now lands in full, 500 to 400, while the button stays disabled for
        // the cooldown.
        battleDragon.current.Damage(100f, TypeImpactInBattle.Physical);
        Assert.Equal(400f, battleDragon.current.health);
        Assert.False(Button(9).myCol.enabled);
        // Another 20.2 seconds, 30.4 in all, and the button is expected to be enabled again.
        Play(20.2f);
        Assert.True(Button(9).myCol.enabled);
    }

    [Fact]
    public void ConsumableSetRefusedWhenNotAllowedCoolingDownOrOutOfStock()
    {
        // Resources.Load returns the registered prefab object itself, so disallowing the energy
        // potion on it before Enter is expected to carry into the battle built from it.
        Battle battle = ((GameObject)Resources.Load("Prefabs/InBattle/Battle1", typeof(GameObject))).GetComponent<Battle>();
        battle.allowedActiveElements[(int)infoBattle.listActiveElements.EnergyPotion].allowed = false;
        Enter(1);
        // Refused, the potion button stays disabled even after one more is added; its value is
        // expected to be 4.
        infoBattle.ConsumableSet(15);
        infoBattle.AddCountConsumable(11, 1);
        Assert.Equal(NotAvailable, scene.adviser.text);
        Assert.False(Button(11).myCol.enabled);
        Assert.Equal(4, Button(11).value);

        scene.adviser.text = "";
        infoBattle.ConsumableSet(14);
        // A second salve right after the first is refused while the first is cooling down, and the
        // count stays at 2.
        infoBattle.ConsumableSet(14);
        Assert.Equal(NotAvailable, scene.adviser.text);
        Assert.Equal(2, Button(9).value);

        // Two spends are expected to empty the elemental scroll stock, so the next use is refused
        // and no ally appears.
        infoBattle.ValueConsumable(listTypeConsumables.ElementslScroll, true);
        infoBattle.ValueConsumable(listTypeConsumables.ElementslScroll, true);
        scene.adviser.text = "";
        infoBattle.ConsumableSet(16);
        Assert.Equal(NotAvailable, scene.adviser.text);
        Assert.Empty(Battle.mans);
    }

    [Fact]
    public void AmmunitionToggleLetsCanAccessSoulShotsSpendOnePerCooldown()
    {
        Enter(1);
        infoBattle.ConsumableSet(13);
        // Pressing the ammunition button twice turns it on and off again.
        infoBattle.ConsumableSet(13);
        Assert.False(infoBattle.canAccessSoulShots);
        infoBattle.ConsumableSet(13);
        // Each read of canAccessSoulShots that returns true spends a shot, so a second read in the
        // same cooldown gives false; the count text goes 3, 2, 1, 0, with 5.2 seconds played
        // between shots.
        for (int left = 3; left >= 0; left--)
        {
            Assert.True(infoBattle.canAccessSoulShots);
            Assert.False(infoBattle.canAccessSoulShots);
            Assert.Equal(left.ToString(), Button(8).myText.text);
            Play(5.2f);
        }
        // Four shots give four particles, then the empty button goes inactive and a further press
        // is refused.
        Assert.Equal(4, gui.effectSoulUse.particleCount);
        Assert.False(Button(8).isActive);
        infoBattle.ConsumableSet(13);
        Assert.Equal(NotAvailable, scene.adviser.text);
    }

    [Fact]
    public void EnergyPotionPaysItsEnergyOverItsTime()
    {
        Enter(1);
        infoBattle.ConsumableSet(15);
        // Battle energy starts at 500, so the checks below expect about 50 after 2.5 seconds and
        // 100 after 5.5.
        Assert.Equal(2, Button(11).value);
        Play(2.5f);
        Assert.InRange(infoBattle.energy, 540, 560);
        Assert.True(battleDragon.current.effectC12.active);
        Play(3f);
        // The last tick can fall due on the end time: the overshoot is kept.
        Assert.InRange(infoBattle.energy, 600, 605);
        Assert.False(battleDragon.current.effectC12.active);
    }

    [Fact]
    public void ElementalScrollSummonsTheDragonsElementalBesideIt()
    {
        Enter(1);
        infoBattle.ConsumableSet(16);
        TurretUnit elemental = Assert.Single(Battle.mans);
        Assert.Equal(250f, elemental.health);
        // The position check is exact, since this Vector3 compares its components without
        // tolerance.
        Assert.Equal(battleDragon.current.transform.position + Vector3.right, elemental.transform.position);
        Assert.Equal("1", Button(12).myText.text);
    }

    [Fact]
    public void FireballScrollArmsItsMarkerAndPressedAgainCancels()
    {
        Enter(1);
        infoBattle.ConsumableSet(17);
        Transform marker = Battle.draggableSkillTrans;
        // The marker is the clone of the Skill6 prefab, named by Instantiate with the "(Clone)"
        // suffix.
        Assert.Equal("Skill6(Clone)", marker.name);
        Assert.True(infoBattle.setActive);
        infoBattle.ConsumableSet(17);
        // Destroy only takes effect at the end of a frame, so a short frame is played before
        // checking; marker == null uses Object's operator, which counts a destroyed object as
        // null, whereas Assert.Null checks only the reference.
        Play(0.05f);
        Assert.True(marker == null);
        Assert.Equal(listTypeConsumables.None, infoBattle.typeConsumables);
        Assert.False(infoBattle.setActive);
    }

    [Fact]
    public void ValueConsumableSpendsAndAddCountConsumableReenablesAfterCooldown()
    {
        Enter(1);
        // Spending with false, and spending None, are both expected to leave the fireball count at
        // 3.
        infoBattle.ValueConsumable(listTypeConsumables.FireballScroll, false);
        infoBattle.ValueConsumable(listTypeConsumables.None, true);
        Assert.Equal(3, Button(10).value);
        for (int i = 0; i < 3; i++) { infoBattle.ValueConsumable(listTypeConsumables.FireballScroll, true); }
        Assert.Equal("0", Button(10).myText.text);
        Assert.Equal(0, infoBattle.countFlameScroll);

        // ButtonStartCouldDown(k) drives Button(k + 5) throughout these tests.
        infoBattle.ButtonStartCouldDown(5);
        // Once the cooldown is over the button stays disabled because the stock is zero; adding 2
        // shows the count and enables it.
        Play(20.2f);
        Assert.False(Button(10).myCol.enabled);
        infoBattle.AddCountConsumable(10, 2);
        Assert.Equal("2", Button(10).myText.text);
        Assert.True(Button(10).myCol.enabled);

        // With a cooldown running, adding stock does not enable the button.
        infoBattle.ButtonStartCouldDown(5);
        infoBattle.AddCountConsumable(10, 1);
        Assert.False(Button(10).myCol.enabled);
    }

    [Fact]
    public void CooldownFillDrainsOverItsTimeAndStandsStillInPause()
    {
        Enter(1);
        infoBattle.ButtonStartCouldDown(4);
        // A fill near one half after 15 seconds, and gone after 30.2 running seconds, fits a
        // cooldown of about 30 seconds.
        Play(15f);
        float fill = Button(9).myFill.fillAmount;
        Assert.InRange(fill, 0.45f, 0.55f);
        infoBattle.isPause = true;
        // With isPause set, 5 seconds of play leave the fill unchanged.
        Play(5f);
        Assert.Equal(fill, Button(9).myFill.fillAmount);
        infoBattle.isPause = false;
        Play(15.2f);
        Assert.False(Button(9).myFill.enabled);

        Button(7).Show = false;
        // With the extra arguments, the hidden Button 7 is expected to show while its 3-second
        // cooldown runs and to hide again once 3.2 seconds have passed.
        infoBattle.ButtonStartCouldDown(2, 3f, true);
        Play(1.5f);
        Assert.True(Button(7).Show);
        Play(1.7f);
        Assert.False(Button(7).Show);
    }

    [Fact]
    public void RandomInfoConsumablesRollsEveryRewardBand()
    {
        // Seed 7 fixes the roll sequence, so the 500 rolls and the kinds they hit are the same on
        // every run.
        UnityEngine.Random.InitState(7);
        var kinds = new HashSet<(int, int, int)>();
        for (int i = 0; i < 500; i++)
        {
            int[] roll = infoBattle.randomInfoConsumables;
            bool fireball = roll[0] == (int)GameResources.FireballScroll;
            // Band 8 carries a varying amount: 10 to 48 for a fireball scroll, 50 to 100
            // otherwise; the amount is zeroed in the set so that only the kind counts.
            if (roll[1] == 8) { Assert.InRange(roll[2], fireball ? 10 : 50, fireball ? 48 : 100); }
            kinds.Add((roll[0], roll[1], roll[1] == 8 ? 0 : roll[2]));
        }
        var expected = new[] { (0, 10, 1), (3, 12, 1), (4, 9, 1), (2, 8, 0), (0, 8, 0), (1, 11, 1), (-1, -1, 75), (-1, -1, 50) };
        // Both sides are sorted, so only the set of kinds matters, not the order they came out in.
        Assert.Equal(expected.OrderBy(k => k), kinds.OrderBy(k => k));
    }

    [Fact]
    public void InputDownSelectTurretPicksUpTheTurretToPlace()
    {
        Enter(1);
        infoBattle.InputDownSelectTurret(1);
        Assert.Equal(Pillar, Turret.selected.type);
        Assert.Equal(listCursor.NoCast, mControl.cursor);
        Assert.Equal(SlotLit, Button(1).myBack.spriteName);
        Assert.True(Battle.current.showPoints);
        Assert.False(Battle.TurretsInput);
        // Placing right after picking is expected to spend nothing, so energy still reads 500.
        Battle.current.PlaceTurret(0);
        Assert.Equal("500", gui.textEnergy.text);

        Turret pillar = Turret.selected;
        mControl.pointerPosition = new Vector3(5f, 0f, 2f);
        // After 1.1 seconds the picked pillar follows the pointer plus infoBattle.offset; placing
        // it now costs 130, 500 to 370.
        Play(1.1f);
        Assert.Equal(mControl.pointerPosition + infoBattle.offset, pillar.transform.position);
        Battle.current.PlaceTurret(0);
        Assert.Equal("370", gui.textEnergy.text);
    }

    [Fact]
    public void InputDownSelectTurretSameButtonAgainCancels()
    {
        Enter(1);
        infoBattle.InputDownSelectTurret(2);
        Turret cannon = Turret.selected;
        infoBattle.InputDownSelectTurret(2);
        // One frame lets the cancelled turret's destroy happen; both comparisons use the
        // destroyed-as-null operator.
        Play(0.05f);
        Assert.True(cannon == null && Turret.selected == null);
        Assert.Equal(Turret.listTurret.None, Turret.typeInstant);
        Assert.Equal(listCursor.Main, mControl.cursor);
        Assert.False(Battle.current.showPoints);
    }

    [Fact]
    public void InputDownSelectTurretRefusedWithoutAccessEnergyOrFreePoint()
    {
        // Battle 2 does not offer turret 2, and 90 energy does not pay for turret 0.
        Enter(2);
        infoBattle.InputDownSelectTurret(2);
        Assert.Equal(NotAvailable, scene.adviser.text);
        infoBattle.energy = 90;
        infoBattle.InputDownSelectTurret(0);
        Assert.Equal(NoEnergy, scene.adviser.text);
        Assert.Equal(Turret.listTurret.None, Turret.typeInstant);

        infoBattle.energy = 1000;
        // Three lookouts at 100 each, 1000 to 700, fill the points, so picking another is refused
        // without spending.
        for (int point = 0; point < 3; point++) { Place(Lookout, point); }
        infoBattle.InputDownSelectTurret(0);
        Assert.Equal(Turret.listTurret.None, Turret.typeInstant);
        Assert.Equal("700", gui.textEnergy.text);
    }

    [Fact]
    public void CostTurretTakesOffTheC2CollectionDiscount()
    {
        // With all three C2 artefacts, the cannon costs 140 and the lookout 90 instead of 100, so
        // placing one takes 500 to 410.
        mCollections.GetArtefact(mCollections.typeArtefactId.C2_1);
        mCollections.GetArtefact(mCollections.typeArtefactId.C2_2);
        mCollections.GetArtefact(mCollections.typeArtefactId.C2_3);
        Assert.Equal(140, infoBattle.CostTurret(Turret.listTurret.Cannon));
        Enter(1);
        Assert.Equal("90", Button(0).myText.text);
        Place(Lookout, 0);
        Assert.Equal("410", gui.textEnergy.text);
    }

    [Fact]
    public void ResetSetActiveObjectCancelsPlacementAndClosesRadialMenu()
    {
        Enter(1);
        Place(Lookout, 0).OnClick();
        // Setting resetSetActiveObject is expected to close an open radial menu and clear the
        // selection, and then, for a picked turret, to restore the cursor, the input and the plain
        // button sprite.
        infoBattle.resetSetActiveObject = true;
        Assert.False(sWin.enabledRadialMenuTurret);
        Assert.True(Turret.selected == null);

        infoBattle.InputDownSelectTurret(0);
        infoBattle.resetSetActiveObject = true;
        Assert.Equal(Turret.listTurret.None, Turret.typeInstant);
        Assert.False(infoBattle.setActive || Battle.current.showPoints);
        Assert.True(Battle.TurretsInput);
        Assert.Equal(listCursor.Main, mControl.cursor);
        Assert.Equal(Slot, Button(0).myBack.spriteName);
    }

    [Fact]
    public void SkillSetArmsTheSkillsMarkerAndHighlightsItsButton()
    {
        Enter(1);
        // Each row gives the SkillSet argument, the skill expected on battleDragon, the number in
        // the marker's clone name and the button expected lit; 11 - lit names the other of buttons
        // 5 and 6, which must be plain.
        var skills = new[]
        {
            (11, listSkillsDragon.FrostMine, 0, 5), (12, listSkillsDragon.SummonHunterMinion, 1, 6), (25, listSkillsDragon.RockToss, 46, 6),
            (27, listSkillsDragon.Vortex, 48, 6), (28, listSkillsDragon.Decay, 50, 6)
        };
        foreach ((int button, listSkillsDragon skill, int marker, int lit) in skills)
        {
            infoBattle.SkillSet(button);
            Assert.Equal(skill, battleDragon.skill);
            Assert.Equal("Skill" + marker + "(Clone)", Battle.draggableSkillTrans.name);
            Assert.Equal(SlotLit, Button(lit).myBack.spriteName);
            Assert.Equal(Slot, Button(11 - lit).myBack.spriteName);
            Assert.True(sWin.panelExit);
        }
        // After 0.1 seconds the last marker follows the pointer plus infoBattle.offset.
        mControl.pointerPosition = new Vector3(-1f, 0f, 4f);
        Play(0.1f);
        Assert.Equal(mControl.pointerPosition + infoBattle.offset, Battle.draggableSkillTrans.position);
    }

    [Fact]
    public void SkillSetSameButtonAgainCancelsTheSkill()
    {
        Enter(1);
        infoBattle.SkillSet(25);
        Transform marker = Battle.draggableSkillTrans;
        infoBattle.SkillSet(25);
        // One frame lets the cancelled marker's destroy happen before it is checked.
        Play(0.05f);
        Assert.True(marker == null);
        Assert.Equal(listSkillsDragon.None, battleDragon.skill);
        Assert.False(infoBattle.setActive || sWin.panelExit);
        Assert.Equal(Slot, Button(5).myBack.spriteName);
    }

    [Fact]
    public void SkillSetRefusedWhileCoolingDownOrDragonDead()
    {
        Enter(1);
        // Cooldown 1 runs on Button 6, the summon skill's button, so SkillSet(12) is refused.
        infoBattle.ButtonStartCouldDown(1);
        infoBattle.SkillSet(12);
        Assert.Equal(NotAvailable, scene.adviser.text);
        Assert.False(infoBattle.setActive);

        Play(30.2f);
        // After 30.2 seconds the cooldown is over; 500 damage is expected to kill the dragon, and
        // skills are then refused.
        battleDragon.current.Damage(500f, TypeImpactInBattle.Physical);
        scene.adviser.text = "";
        infoBattle.SkillSet(11);
        Assert.Equal(NotAvailable, scene.adviser.text);
        Assert.False(infoBattle.setActive);
    }

    [Fact]
    public void IsBlockedIconSkillDisablesAndReenablesWhatEnergyCovers()
    {
        Enter(1);
        infoBattle.isBlockedIconSkill = true;
        Assert.False(Button(5).myCol.enabled || Button(6).myCol.enabled);
        // Unblocking enables a skill only if energy covers it: 40 leaves Button 6 off and 50 turns
        // it on, so its cost is above 40 and at most 50.
        infoBattle.energy = 40;
        infoBattle.isBlockedIconSkill = false;
        Assert.False(Button(6).myCol.enabled);
        infoBattle.energy = 50;
        infoBattle.isBlockedIconSkill = false;
        Assert.True(Button(6).myCol.enabled);

        // A running cooldown keeps the button off even when unblocked.
        infoBattle.ButtonStartCouldDown(1);
        infoBattle.isBlockedIconSkill = false;
        Assert.False(Button(6).myCol.enabled);
    }

    [Fact]
    public void PassiveSkillIconsFillClampAtFullAndReset()
    {
        Enter(1);
        UIFilledSprite[] icons = gui.filledSkillsDragon;
        infoBattle.statFilledSkillsDragon(0, 0.3f);
        Assert.Equal(0.3f, icons[0].fillAmount);
        // A fill above 1, here 1.7, is clamped to 1.
        infoBattle.statFilledSkillsDragon(0, 1.7f);
        Assert.Equal(1f, icons[0].fillAmount);
        infoBattle.startFilledSkillsDragon(2, false);
        Assert.False(icons[2].enabled);
        infoBattle.PlayEffectSkillDragonGUI();
        Assert.False(icons[1].enabled);
        Assert.Equal(1, sWin.effects[15].particleCount);
        infoBattle.resetIconsSkillDragon();
        Assert.All(icons, icon => Assert.True(icon.enabled && icon.fillAmount == 1f));
    }

    [Fact]
    public void TurretUpgradeGivesTheTurretItsUpgradeAndCharges()
    {
        Enter(1);
        Turret turret = Place(Lookout, 0);
        turret.OnClick();
        // The lookout's upgrade costs 120, so 500 less 100 for placing and 120 for the upgrade
        // leaves 280.
        Assert.Equal("120", Radial(3).myText.text);
        Assert.True(infoBattle.TurretUpgrade(Turret.selected, 0, true));
        Assert.Equal(Sub.Watchtower, turret.subtype);
        Assert.Equal("Watchtower", turret.settings.name);
        Assert.Equal("Watchtower(Clone)", turret.detail.name);
        Assert.Equal("280", gui.textEnergy.text);
    }

    [Fact]
    public void InitPanelTurretLaysOutOneOrTwoUpgradesAndOneOrThreeSkills()
    {
        Enter(1);
        Place(Lookout, 0).OnClick();
        // A single upgrade sits at x = -3.3; with two they move to -55.12 and 47.2. The positions
        // are compared exactly.
        Assert.Equal(-3.3f, X(3));
        Assert.False(Radial(4).Show || Radial(5).Show);

        infoBattle.initPanelTurret(0, 0, Lookout, Sub.Watchtower);
        Assert.Equal(-55.12f, X(3));
        Assert.Equal(47.2f, X(4));
        // The Watchtower's second upgrade is shown with its other icon and cannot be clicked.
        Assert.True(Radial(4).myOtherIcon.enabled && !Radial(4).myCol.enabled);

        // At 100 energy the FreezeShooter's upgrade is expected to be disabled, with no icon,
        // while its 75-energy skill stays clickable.
        infoBattle.energy = 100;
        infoBattle.initPanelTurret(0, 0, Lookout, Sub.FreezeShooter);
        Assert.Equal(-55.12f, X(3));
        Assert.False(Radial(3).myCol.enabled || Radial(3).myOtherIcon.enabled);
        Assert.Equal(47.2f, X(5));
        Assert.Equal("75", Radial(5).myText.text);
        Assert.Equal("1/3", Radial(5).myLevel.text);
        Assert.True(Radial(5).myCol.enabled);
        Assert.False(Radial(4).Show || Radial(6).Show);

        // FreezeDart has no upgrade and three skills, the third centred at -3.3.
        infoBattle.initPanelTurret(0, 0, Lookout, Sub.FreezeDart);
        Assert.False(Radial(3).Show);
        Assert.Equal(new[] { "", "1/3", "1/3" }, new[] { 5, 6, 7 }.Select(i => Radial(i).myLevel.text));
        Assert.True(Radial(5).myOtherIcon.enabled);
        Assert.Equal(-3.3f, X(7));
    }

    [Fact]
    public void TurretUpgradeOfASkillRaisesItsLevelUpToTheMax()
    {
        Enter(1);
        Turret turret = Place(Lookout, 0);
        infoBattle.energy = 1000;
        // Two upgrades first, so the turret reaches the subtype whose skill is bought below.
        Upgrade(turret, 2);
        for (int level = 1; level <= 2; level++)
        {
            turret.OnClick();
            Assert.True(infoBattle.TurretUpgrade(turret, 0, false));
            Assert.Equal(level, turret.levelSkill.IceThomsWave);
        }
        // At the maximum the level reads 3/3, the cost text is hidden and another purchase is
        // refused.
        turret.OnClick();
        Assert.Equal("3/3", Radial(5).myLevel.text);
        Assert.False(Radial(5).myText.enabled);
        Assert.False(infoBattle.TurretUpgrade(turret, 0, false));
        Assert.Equal("505", gui.textEnergy.text);
    }

    [Fact]
    public void TurretUpgradeOfAPillarUpgradesItsUnitAndItsSkills()
    {
        Enter(1);
        Turret pillar = Place(Pillar, 0);
        TurretUnit unit = pillar.GetComponent<ArcanePillar>().unit;
        infoBattle.energy = 1000;
        // Two upgrades of the pillar are expected to turn its unit into a Captain with a Captain
        // detail and physical damage.
        Upgrade(pillar, 2);
        Assert.Equal(TurretUnit.listType.Captain, unit.subtype);
        Assert.Equal("Captain(Clone)", unit.detail.name);
        Assert.Equal(TypeImpactInBattle.Physical, unit.settings.typedamage);
        pillar.OnClick();
        // A pillar skill raises both the pillar's WarCry and the unit's skill at index 6.
        Assert.True(infoBattle.TurretUpgrade(pillar, 0, false));
        Assert.Equal(1, pillar.levelSkill.WarCry);
        Assert.Equal(1, unit.levelSkill[6]);
    }

    [Fact]
    public void TurretUpgradeRefusedWhenNotAllowedNotLearnedOrShortOfEnergy()
    {
        Enter(1);
        Turret turret = Place(Lookout, 0);
        infoBattle.initPanelTurret(0, 0, Lookout, Sub.Watchtower);
        // Watchtower row 1 is not allowed in this location; at 140 energy row 0 is refused, so it
        // costs more than 140, and the subtype stays Lookout.
        Assert.False(infoBattle.TurretUpgrade(turret, 1, true));
        Assert.Equal("Не доступно в данной локации.", scene.adviser.text);
        infoBattle.energy = 140;
        Assert.False(infoBattle.TurretUpgrade(turret, 0, true));
        Assert.Equal(NoEnergy, scene.adviser.text);
        Assert.Equal(Sub.Lookout, turret.subtype);

        turret.OnClick();
        infoBattle.initPanelTurret(0, 0, Lookout, Sub.FreezeDart);
        // FreezeDart's skill 0 is not learned, and at 70 energy skill 1 is refused; no skill level
        // changes.
        Assert.False(infoBattle.TurretUpgrade(turret, 0, false));
        Assert.Equal("Требует изучения в скиллах.", scene.adviser.text);
        infoBattle.energy = 70;
        Assert.False(infoBattle.TurretUpgrade(turret, 1, false));
        Assert.Equal(NoEnergy, scene.adviser.text);
        Assert.Equal(0, turret.levelSkill.ZeroCold + turret.levelSkill.IceThomsWave);
    }

    [Fact]
    public void IdOnHoverAndRadiusUpgradeTurretNameTheMenusButtons()
    {
        Enter(1);
        Place(Lookout, 0).OnClick();
        infoBattle.initPanelTurret(0, 0, Lookout, Sub.Watchtower);
        // For the Watchtower the hover ids name the two upgrades and then the turret itself, with
        // radius 0 for that last button.
        Assert.Equal(new[] { "FreezeShooter", "Catcher", "Lookout" }, new[] { 0, 1, 2 }.Select(infoBattle.IdOnHoverTurretButton));
        Assert.Equal(new[] { 4f, 4.5f, 0f }, new[] { 0, 1, 2 }.Select(infoBattle.RadiusUpgradeTurret));
        Assert.Equal("Poison", infoBattle.IdOnHoverSkillTurretButton(0));

        infoBattle.initPanelTurret(0, 0, Lookout, Sub.FreezeDart);
        Assert.Equal(new[] { "ZeroCold", "ThomsWave", "Glazier", "Poison" }, new[] { 0, 1, 2, 3 }.Select(infoBattle.IdOnHoverSkillTurretButton));
    }

    [Fact]
    public void DamageAllHitsMonstersAlliesDragonAndTurretsWithinRadius()
    {
        Enter(1);
        Turret lookout = Place(Lookout, 0);
        Turret pillar = Place(Pillar, 2);
        UnitEnemy near = Monster(new Vector3(0f, 0f, 2f)), far = Monster(new Vector3(0f, 0f, 8f));
        // Fire damage of 50 within 3.5 of the origin hits the monster at distance 2, 100 to 50,
        // but not the one at 8; the pillar's unit drops to 150 and the dragon to 450, while both
        // turrets stay at 250.
        infoBattle.DamageAll(Vector3.zero, 50f, 3.5f, TypeImpactInBattle.Fire);
        Assert.Equal(new[] { 50f, 100f }, new[] { near.health, far.health });
        Assert.Equal(150f, pillar.GetComponent<ArcanePillar>().unit.health);
        Assert.Equal(450f, battleDragon.current.health);
        Assert.Equal(new[] { 250f, 250f }, new[] { lookout.health, pillar.health });

        // Centred on the lookout with radius 1, only the lookout loses 50, 250 to 200.
        infoBattle.DamageAll(lookout.transform.position, 50f, 1f, TypeImpactInBattle.Fire);
        Assert.Equal(new[] { 200f, 250f, 450f }, new[] { lookout.health, pillar.health, battleDragon.current.health });
    }

    [Fact]
    public void DamageAllKillsAllyLeftAt0_1AndSparesDeadDragon()
    {
        Enter(1);
        TurretUnit unit = Place(Pillar, 0).GetComponent<ArcanePillar>().unit;
        infoBattle.ConsumableSet(16);
        TurretUnit elemental = Battle.mans.Single(m => m != unit);
        // After 50 damage the unit is left with 0.05 and the elemental with 0.2; only the first is
        // expected to die, and the dragon already at 0 stays at 0.
        unit.health = 50.05f;
        elemental.health = 50.2f;
        battleDragon.current.health = 0f;
        infoBattle.DamageAll(Vector3.zero, 50f, 5f, TypeImpactInBattle.Physical);
        Play(0.05f);
        // isDead can still be read after the destroy, because destroying only marks the object; ==
        // null then holds through Object's operator.
        Assert.True(unit.isDead && unit == null);
        Assert.False(elemental.isDead);
        Assert.Same(elemental, Assert.Single(Battle.mans));
        Assert.Equal(0f, battleDragon.current.health);
    }
}
