/*
 * Tests the battle flow driven through infoBattle: entering behind a fade, the HUD and buttons
 * each difficulty, dragon and battle sets up, wave progress and the finish effect, pause and 2x
 * boost, artefact drops with their panel timer, restart, and the win, defeat and simple exits.
 * Each test reaches later states by playing more 0.05 s frames after Enter, rather than by calling
 * update methods. Static choices such as mTeleport.selectLevelIndex and selectDragonIndex are set
 * before Enter, since the battle reads them as it starts. Results are read from gui, the scene's
 * adviser and fade, and the exit window.
 */
using System;
using UnityEngine;
using Xunit;

public class FlowTests : BattleTest
{
    /// <summary>
    /// Adviser text expected after a win or a defeat; a simple exit leaves the adviser text null
    /// instead.
    /// </summary>
    private const string GameOver = "Игра закончена!";

    /// <summary>
    /// Energy, waves launched, waves in the battle and target health, in that order; battle 1 on
    /// normal starts as 500, 0, 5, 20.
    /// </summary>
    private static string[] Hud()
    {
        return new[] { gui.textEnergy.text, gui.countBalanceWave.text, gui.maxBalanceWave.text, gui.healthFinishTargetEnemy.text };
    }

    private static exitWindowBattle window { get { return gui.exitWindowInfo; } }

    /// <summary>
    /// Level, highest level won, stars, award, battle icon, and the consumable-use counts joined
    /// with slashes, so that one string compares all five counts.
    /// </summary>
    private static string[] Summary()
    {
        return new[] { window.textLevel.text, window.textLevelMaxWin.text, window.textStars.text, window.textAward.text, window.iconBattle.spriteName,
            string.Join("/", Array.ConvertAll(window.textUsed, l => l.text)) };
    }

    [Fact]
    public void ToBattleFadesReplacesTheSlotsBattleAndSetsUpTheHud()
    {
        // A first entry puts a battle in the slot, so the second ToBattle has one to replace.
        Enter(1);
        Battle first = Battle.current;
        // Spending 100 first shows that the HUD is reset to the battle's 500 start energy and does
        // not keep 400.
        infoBattle.Energy(-100);
        infoBattle.ToBattle(1);
        // At 0.3 s the fade is still showing; two more seconds must clear it fully.
        Play(0.3f);
        Assert.True(scene.fade.alpha > 0f);
        Play(2f);

        // A destroyed UnityEngine.Object compares equal to null, so this checks that the first
        // battle object was destroyed.
        Assert.True(first == null);
        Assert.Equal("Battle1(Clone)", Battle.current.name);
        Assert.True(Battle.isPlay);
        Assert.Equal("Hunter(Clone)", battleDragon.current.name);
        Assert.Equal(0f, scene.fade.alpha);
        Assert.Equal(new Vector3(0f, 20f, -10f), msCamera.world.transform.position);
        Assert.Equal(6f, msCamera.world.orthographicSize);
        Assert.Equal(new[] { "500", "0", "5", "20" }, Hud());
        // Slots 0 to 2 hold the three buy costs and slots 8 to 12 the consumable counts.
        Assert.Equal(new[] { 100, 130, 150, 4, 3, 3, 3, 2 }, Array.ConvertAll(new[] { 0, 1, 2, 8, 9, 10, 11, 12 }, i => gui.buttonsMainPanelBattle[i].value));
        // Slot 6 is the dragon's active skill: collider name, cost, cooldown text and icon, here
        // for the Hunter.
        infoButtonStruct skill = gui.buttonsMainPanelBattle[6];
        Assert.Equal(new[] { "Bt_12", "50", "30", "Skill_Elemental" }, new[] { skill.myCol.name, skill.value.ToString(), skill.myText.text, skill.myIcon.spriteName });
        Assert.True(gui.PanelActiveSkillDragon.active && gui.PanelSelectTurret.active && gui.PanelConsumables.active);
        Assert.False(gui.disableObjectsExitBattle[0].active);

        // With the prefab's bonusconsumables cut to two entries, slots 10 to 12 each show one less
        // (3, 3, 2 become 2, 2, 1) and slots 8 and 9 are unchanged.
        Battle prefab = ((GameObject)Resources.Load("Prefabs/InBattle/Battle1", typeof(GameObject))).GetComponent<Battle>();
        Array.Resize(ref prefab.bonusconsumables, 2);
        Enter(1);
        Assert.Equal(new[] { 4, 3, 2, 2, 1 }, Array.ConvertAll(new[] { 8, 9, 10, 11, 12 }, i => gui.buttonsMainPanelBattle[i].value));
    }

    [Fact]
    public void DifficultyPicksTheHardOrVeryHardPrefab()
    {
        // Level indexes 1 and 2 pick the Hard and VeryHard prefabs, which start with 400 and 300
        // energy against 500 on normal.
        mTeleport.selectLevelIndex = 1;
        Enter(1);
        Assert.Equal("HardBattle1(Clone)", Battle.current.name);
        Assert.Equal("400", gui.textEnergy.text);

        mTeleport.selectLevelIndex = 2;
        Enter(1);
        Assert.Equal("VeryHardBattle1(Clone)", Battle.current.name);
        Assert.Equal("300", gui.textEnergy.text);
    }

    [Fact]
    public void EachDragonGetsItsOwnSkillButtonAndIcons()
    {
        // Boulder and Lightning each bring their own skill collider, cost, cooldown, icon and
        // info-panel icon; the Hunter's set is checked in the first test.
        foreach (var (dragon, id, cost, cooldown, icon, panelIcon) in new[]
        {
            (typeDragon.Boulder, "Bt_25", "60", "25", "Skill_Rock_Toss", "Dragon_ico3"),
            (typeDragon.Lightning, "Bt_27", "70", "35", "Skill_Vortex", "Dragon_ico2")
        })
        {
            mTeleport.selectDragonIndex = (int)dragon;
            Enter(1);
            infoButtonStruct skill = gui.buttonsMainPanelBattle[6];
            Assert.Equal(dragon + "(Clone)", battleDragon.current.name);
            Assert.Equal(new[] { id, cost, cooldown, icon, panelIcon },
                new[] { skill.myCol.name, skill.value.ToString(), skill.myText.text, skill.myIcon.spriteName, gui.iconDragonInfoPanel.spriteName });
        }
    }

    [Fact]
    public void ABattleWithPanelsHiddenKeepsThemHiddenAndLocksWhatItDoesNotAllow()
    {
        // Battle 2 hides the three side panels and grants the Lookout but not the Cannon.
        Enter(2);
        Assert.False(gui.disableObjectsExitBattle[0].active);
        Assert.False(gui.PanelActiveSkillDragon.active || gui.PanelSelectTurret.active || gui.PanelConsumables.active);
        Assert.True(infoBattle.isAccessLookout);
        Assert.False(infoBattle.isAccessCannon);
        Assert.True(gui.buttonsMainPanelBattle[2].myOtherIcon.enabled);
        // 120 start energy covers the Lookout alone; the Cannon stays locked whatever the energy.
        Assert.Equal(new[] { true, false, false }, BuyButtonsEnabled());
        infoBattle.energy = 700;
        Assert.Equal(new[] { true, true, false }, BuyButtonsEnabled());
    }

    [Fact]
    public void WavesLaunchedAndTheFinishRateFollowTheWavesFromEachStart()
    {
        Enter(1);
        // The finish rate is waves launched over the battle's five: 1/5 = 0.2 after ten seconds,
        // 3/5 = 0.6 after thirty, compared to three decimals.
        Assert.Equal(0f, Battle.current.effectFinishRate);
        Play(10f);
        Assert.Equal("1", gui.countBalanceWave.text);
        Assert.Equal(0.2f, Battle.current.effectFinishRate, 3);
        Play(20f);
        Assert.Equal("3", gui.countBalanceWave.text);
        Assert.Equal(0.6f, Battle.current.effectFinishRate, 3);

        // Restart puts the wave count and the rate back to zero; the two seconds let its fade
        // finish.
        infoBattle.Restart();
        Play(2f);
        Assert.Equal("0", gui.countBalanceWave.text);
        Assert.Equal(0f, Battle.current.effectFinishRate);
    }

    [Fact]
    public void TheLastWaveSendsTheFinishEffectToBreakTheTeleportOnce()
    {
        Enter(1);
        Transform effect = Battle.current.finishEffectCopy;
        GameObject teleport = Battle.current.targetFinishTeleport.parent.gameObject;
        // After 49 s all five waves are out, and the finish effect is still travelling with the
        // teleport standing.
        Play(49f);
        Assert.Equal("5", gui.countBalanceWave.text);
        Assert.InRange(effect.position.z, -4.9f, 9f);
        Assert.True(teleport.active);
        // Four more seconds let the effect arrive: it is destroyed, the teleport deactivated and
        // the adviser message shown.
        Play(4f);
        Assert.True(effect == null);
        Assert.False(teleport.active);
        Assert.Equal("Вражеский телепорт уничтожен!", scene.adviser.text);

        // With the adviser cleared, a further wave update after the teleport is gone keeps the
        // rate at 1 and shows no second message.
        scene.adviser.text = "";
        infoBattle.BalanceWavesUpdate(-1);
        Play(5f);
        Assert.Equal(1f, Battle.current.effectFinishRate);
        Assert.Equal("", scene.adviser.text);
    }

    [Fact]
    public void AWaveEndingAfterTheExitBegunNeitherCountsNorBreaksTheTeleport()
    {
        Enter(1);
        Transform effect = Battle.current.finishEffectCopy;
        Vector3 start = effect.position;
        // 48 s gives four waves, so the fifth is still to come when the exit starts.
        Play(48f);
        Assert.Equal("4", gui.countBalanceWave.text);
        infoBattle.ExitBattle(false, false);
        Play(1f);
        // After the exit the battle's wave total reads 0, the counter stays at 4 and the effect
        // stands at its start position.
        Assert.Equal(0, Battle.current.balanceAllWavesBattle);
        Assert.Equal("4", gui.countBalanceWave.text);
        Assert.Equal(start, effect.position);
    }

    [Fact]
    public void PauseStopsTheBattleAndShowsThePathAndTheTimeAndKillsPanel()
    {
        Enter(1);
        // Paused before the clock is read, 15 s of frames must neither launch a wave nor move the
        // clock.
        infoBattle.isPause = true;
        string time = gui.txtTime.text;
        Play(15f);
        Assert.Equal(0f, Time.timeScale);
        // Button 4's back sprite reads Play while paused and Pause again on resume.
        Assert.Equal(new[] { "0", time, "Play" }, new[] { gui.countBalanceWave.text, gui.txtTime.text, gui.buttonsMainPanelBattle[4].myBack.spriteName });
        Assert.True(gui.PanelTimeandKills.active && Battle.isVisiblePath && sWin.isPauseGUIBattle);

        infoBattle.isPause = false;
        Assert.Equal("Pause", gui.buttonsMainPanelBattle[4].myBack.spriteName);
        Assert.False(gui.PanelTimeandKills.active || Battle.isVisiblePath);
        // The first wave still takes ten played seconds after resuming, so the paused time was not
        // counted.
        Play(10f);
        Assert.Equal("1", gui.countBalanceWave.text);
    }

    [Fact]
    public void Boost2xSpeedsTheBattleUpAndTogglesBack()
    {
        Enter(1);
        // Boost sets the time scale to 1.75, not 2.
        infoBattle.Boost2x();
        Assert.Equal(1.75f, Time.timeScale);
        Assert.Equal("2x_active", gui.buttonsMainPanelBattle[3].myBack.spriteName);
        Assert.Equal("Ускорение активировано.", scene.adviser.text);
        // The first wave, ten seconds in at normal speed, comes within 5.5 played seconds under
        // boost.
        Play(5.5f);
        Assert.Equal("1", gui.countBalanceWave.text);

        infoBattle.Boost2x();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("2x", gui.buttonsMainPanelBattle[3].myBack.spriteName);
    }

    [Fact]
    public void BoostLeavesPauseAndPausingTurnsBoostOff()
    {
        Enter(1);
        // Boosting while paused clears the pause; pausing again turns the boost off, so resuming
        // leaves the scale at 1.
        infoBattle.isPause = true;
        infoBattle.Boost2x();
        Assert.False(infoBattle.isPause);
        Assert.Equal(1.75f, Time.timeScale);
        Assert.Equal("Pause", gui.buttonsMainPanelBattle[4].myBack.spriteName);

        infoBattle.isPause = true;
        Assert.Equal("2x", gui.buttonsMainPanelBattle[3].myBack.spriteName);
        infoBattle.isPause = false;
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GetArtefactGrantsItPausesCancelsThePlacementAndClosesThePanelAfter9PlayedSeconds()
    {
        Enter(1);
        // A selected turret gives GetArtefact a placement to cancel.
        infoBattle.InputDownSelectTurret(0);
        Assert.True(infoBattle.GetArtefact(new Vector3(1f, 0f, 1f), true));
        // One frame lets the drop take effect before it is checked.
        Play(0.05f);

        // sWin.artefactId names the artefact granted; parsing it back lets it be compared with
        // what mCollections holds.
        mCollections.typeArtefactId id = Enum.Parse<mCollections.typeArtefactId>(sWin.artefactId);
        Assert.Equal(new[] { id }, mCollections.owned);
        Assert.True(sWin.enabledPanelCollections && infoBattle.isPause);
        Assert.Equal("Collections_main_win", AwardsShow.use.icon.spriteName);
        Assert.False(infoBattle.turretSet || Battle.current.showPoints);
        Assert.True(Turret.selected == null);

        // Ten paused seconds leave the panel open; the nine-second close counts only unpaused
        // frames, so it comes between 9 and 9.1 s after resuming.
        Play(10f);
        Assert.True(sWin.enabledPanelCollections);
        infoBattle.isPause = false;
        Play(9.1f);
        Assert.False(sWin.enabledPanelCollections);
    }

    [Fact]
    public void GetArtefactDelayDropsOneAfterTheDelayWithoutAPopup()
    {
        Enter(1);
        // The drop lands between 2.9 and 3.1 s and, unlike a drop at a position, shows no popup.
        infoBattle.GetArtefactDelay(3f);
        Play(2.9f);
        Assert.Empty(mCollections.owned);
        Play(0.2f);
        Assert.Single(mCollections.owned);
        Assert.True(sWin.enabledPanelCollections && infoBattle.isPause);
        Assert.False(AwardsShow.use.popup.active);
    }

    [Fact]
    public void ANewerDropKeepsThePanelOpenPastTheOlderDropsClose()
    {
        // No battle is entered. The second drop comes 5 s after the first, so 9.5 s after the
        // first the panel is still open, and it closes by 9.5 s after the second.
        infoBattle.GetArtefact(Vector3.zero, true);
        Play(5f);
        sWin.DisablePanel(19);
        infoBattle.GetArtefact(Vector3.zero, true);
        Play(4.5f);
        Assert.True(sWin.enabledPanelCollections);
        Play(5f);
        Assert.False(sWin.enabledPanelCollections);
    }

    [Fact]
    public void NoDropOnAMissedRollWhileThePanelIsOpenOrWhenNoneIsLeft()
    {
        Enter(1);
        // Seed 1 fixes the roll so that a drop without the true flag misses.
        UnityEngine.Random.InitState(1);
        Assert.False(infoBattle.GetArtefact(Vector3.zero, false));
        Assert.Empty(mCollections.owned);

        // While that drop's panel is open, a second drop is refused.
        infoBattle.GetArtefact(Vector3.zero, true);
        Assert.False(infoBattle.GetArtefact(Vector3.zero, true));
        Assert.Single(mCollections.owned);

        sWin.DisablePanel(19);
        infoBattle.isPause = false;
        // Once every artefact is owned none is left to drop, so even a flagged drop returns false
        // and neither opens the panel nor pauses.
        foreach (mCollections.typeArtefactId id in Enum.GetValues<mCollections.typeArtefactId>())
        {
            mCollections.GetArtefact(id);
        }
        Assert.False(infoBattle.GetArtefact(Vector3.zero, true));
        Assert.False(sWin.enabledPanelCollections || infoBattle.isPause);
    }

    [Fact]
    public void RestartFromPauseResetsTheSameBattleBehindTheFade()
    {
        Enter(1);
        Battle battle = Battle.current;
        // Energy, target damage, waves and consumables are all changed before the restart so that
        // each reset can be checked.
        infoBattle.Energy(-200);
        infoBattle.damageFTE = 5;
        Play(10f);
        // The potion's ticks and the salve's cooldown end with the battle they were used in.
        infoBattle.ConsumableSet(15);
        infoBattle.ConsumableSet(14);
        Play(1f);
        infoBattle.isPause = true;
        // A restart from pause sets the time scale back to 1 at once.
        infoBattle.Restart();
        Assert.Equal(1f, Time.timeScale);
        // At 0.6 s the screen is fully faded and the battle hidden; 365 shows the same object
        // comes back.
        Play(0.6f);
        Assert.Equal(1f, scene.fade.alpha);
        Assert.False(battle.gameObject.active);

        Play(1.5f);
        Assert.Equal(0f, scene.fade.alpha);
        Assert.True(Battle.current == battle && Battle.isPlay);
        Assert.Equal(new[] { "500", "0", "5", "20" }, Hud());
        Assert.False(gui.buttonsMainPanelBattle[9].myFill.enabled);
        // Nine seconds on, the first wave has come and energy is still 500, so no potion tick
        // carried over.
        Play(9f);
        Assert.Equal("1", gui.countBalanceWave.text);
        Assert.Equal("500", gui.textEnergy.text);
    }

    [Fact]
    public void RestartIsIgnoredWhileOneIsRunning()
    {
        Enter(1);
        // A second Restart 1 s into the first is ignored: the 100 spent in between stays and
        // energy reads 400, not 500.
        infoBattle.Restart();
        Play(1f);
        infoBattle.Energy(-100);
        infoBattle.Restart();
        Play(2f);
        Assert.True(Battle.isPlay);
        Assert.Equal("400", gui.textEnergy.text);
    }

    [Fact]
    public void AWinShowsTheSummaryWithStarsAndOpensTheNextStoryStep()
    {
        Enter(1);
        Battle battle = Battle.current;
        // A win with message and summary: play stops within 0.1 s and the battle is destroyed by 5
        // s.
        infoBattle.ExitBattle(true, false);
        Play(0.1f);
        Assert.Equal(GameOver, scene.adviser.text);
        Assert.True(sWin.Stopped && !Battle.isPlay);
        Play(5f);

        Assert.True(battle == null);
        Assert.True(window.gameObject.active);
        // A first normal win of battle 1: level 1, none won before, one star, award 150, no
        // consumables used.
        Assert.Equal(new[] { "1", "0", "1", "150", "BG1_ico", "0/0/0/0/0" }, Summary());
        // levelsMaxWin is keyed by battle number; a normal win stores 1, and a VeryHard win stores
        // 3.
        Assert.Equal(1, Player.levelsMaxWin[1]);
        Assert.Equal(1, mTeleport.maxOpenLevel);
        Assert.Equal(infoBattle.posCameraAfterWinBattle[0], msCamera.world.transform.position);
        Assert.Equal(8f, msCamera.world.orthographicSize);
        Assert.False(gui.activeObjectsEnterBattle[0].active || sWin.Stopped);
        // After a win the camera stays stopped; a simple exit releases it.
        Assert.True(DragCamera.Stopped);
    }

    [Fact]
    public void ARepeatWinGivesNoStarsAndAHarderWinOnlyTheDifficultyGained()
    {
        // Each pair is a difficulty and the expected level, level won before and stars: a repeat
        // normal win gives 0 stars, then a VeryHard win gives 3 - 1 = 2.
        foreach (var (level, summary) in new[] { (0, "1 0 1"), (0, "1 1 0"), (2, "3 1 2") })
        {
            mTeleport.selectLevelIndex = level;
            Enter(1);
            infoBattle.ExitBattle(true, false);
            Play(5.5f);
            Assert.Equal(summary, string.Join(" ", Summary(), 0, 3));
            // The window is closed before the next entry.
            window.Close();
        }
        Assert.Equal(3, Player.levelsMaxWin[1]);
        Assert.Equal(infoBattle.posCameraAfterWinBattle[12], msCamera.world.transform.position);
    }

    [Fact]
    public void ADefeatShowsTheConsumablesUsedAndLeavesTheStoryAsItWas()
    {
        Enter(1);
        // Using two consumables makes the last two summary counts 1; a defeat leaves the level,
        // stars and award fields empty and stores no win.
        infoBattle.ConsumableSet(14);
        infoBattle.ConsumableSet(15);
        Play(6f);
        infoBattle.ExitBattle(false, false);
        Play(5.5f);

        Assert.Equal(GameOver, scene.adviser.text);
        Assert.True(window.gameObject.active);
        Assert.Equal(new[] { "", "", "", "", "BG1_ico", "0/0/0/1/1" }, Summary());
        Assert.False(Player.levelsMaxWin.ContainsKey(1));
        Assert.Equal(0, mTeleport.maxOpenLevel);
        Assert.Equal(infoBattle.posCameraAfterWinBattle[12], msCamera.world.transform.position);
    }

    [Fact]
    public void ASimpleExitSkipsTheMessageAndSummaryAndReleasesTheCamera()
    {
        Enter(1);
        Assert.True(DragCamera.Stopped && Battle.Starting);
        // Exiting with the second flag set skips the message and summary.
        infoBattle.ExitBattle(false, true);
        Play(1.5f);

        Assert.True(Battle.current == null);
        Assert.Null(scene.adviser.text);
        Assert.False(window.gameObject.active);
        Assert.False(DragCamera.Stopped || Battle.Starting || sWin.Stopped);
        Assert.True(gui.disableObjectsExitBattle[0].active);
    }

    [Fact]
    public void ExitBattleIsIgnoredOnceTheBattleHasFinished()
    {
        Enter(1);
        // A win call after the simple exit records nothing; one made once the battle is gone does
        // not even stop sWin.
        infoBattle.ExitBattle(false, true);
        infoBattle.ExitBattle(true, false);
        Play(5.5f);
        Assert.False(window.gameObject.active);
        Assert.Empty(Player.levelsMaxWin);

        infoBattle.ExitBattle(true, false);
        Assert.False(sWin.Stopped);
        Play(5.5f);
        Assert.False(window.gameObject.active);
        Assert.Null(scene.adviser.text);
    }
}
