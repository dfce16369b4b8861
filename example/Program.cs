/*
 * Runs a scripted play session against the game code: it builds the scene, then alternates player
 * actions on infoBattle, Battle and a turret with spans of fixed-length frames, printing the HUD
 * after each step. Play advances time frame by frame through Engine. Show reads the labels of
 * GUIBattle.use and the scene's adviser label, so Scene.Build must run before either. The steps
 * depend on each other in order: a turret is bought and placed before it is upgraded, and the
 * battle is won only after its waves run down.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays the engine's part: loads the scene, plays frames and passes a short session of the
/// player's clicks to the battle controller, printing what the HUD shows after each.
/// </summary>
public static class Program
{
    private static Scene scene;

    public static int Main()
    {
        // Seeds the random generator so that runs repeat the same output.
        UnityEngine.Random.InitState(1);
        scene = Scene.Build();
        Show("scene loaded");

        infoBattle.ToBattle(1);
        Play(2f);
        Show("entered battle 1");

        infoBattle.InputDownSelectTurret((int)Turret.listTurret.Lookout);
        Show("Lookout picked up (cost " + infoBattle.CostTurret(Turret.listTurret.Lookout) + ")");
        // Taken now because Battle.PlaceTurret sets Turret.selected to null.
        Turret lookout = Turret.selected;
        mControl.pointerPosition = new Vector3(-3f, 0f, 0f);
        // PlaceTurret ignores clicks made before infoBattle.timeSetActive, so time passes before
        // the placing click.
        Play(1.1f);
        Battle.current.PlaceTurret(0);
        Play(0.5f);
        Show("Lookout placed");

        lookout.OnClick();
        Show("radial menu: upgrade to " + infoBattle.IdOnHoverTurretButton(0) + " for " + GUIBattle.use.buttonRadialMenu[3].value);
        infoBattle.TurretUpgrade(Turret.selected, 0, true);
        Play(0.5f);
        Show("Lookout upgraded to " + lookout.subtype);

        infoBattle.ConsumableSet(14);
        Play(0.5f);
        Show("healing salve used, " + GUIBattle.use.buttonsMainPanelBattle[9].value + " left");

        infoBattle.ConsumableSet(15);
        // Six seconds outlast the potion's 5 s time set in Scene's consumablesInfo.
        Play(6f);
        Show("energy potion drunk, " + GUIBattle.use.buttonsMainPanelBattle[11].value + " left");

        infoBattle.ConsumableSet(13);
        Show("ammunition auto-use " + (GUIBattle.use.buttonsMainPanelBattle[8].isActive ? "on" : "off"));

        infoBattle.isPause = true;
        Play(3f);
        Show("paused (timeScale " + Time.timeScale + ")");
        infoBattle.isPause = false;
        Show("playing again");

        // Five waves 10 s apart make roughly 50 s of battle time.
        while (Battle.current.balanceAllWavesBattle > 0)
        {
            Play(1f);
        }
        Play(5f);
        Show("waves run down");

        infoBattle.ExitBattle(true, false);
        Play(1f);
        Show("battle won");
        Play(5f);
        exitWindowBattle window = GUIBattle.use.exitWindowInfo;
        Console.WriteLine("summary: level " + window.textLevel.text + ", best before " + window.textLevelMaxWin.text + ", stars " +
            window.textStars.text + ", award " + window.textAward.text + ", icon " + window.iconBattle.spriteName +
            ", used " + string.Join("/", Array.ConvertAll(window.textUsed, l => l.text)));
        window.Close();
        Play(0.5f);
        Show("summary closed, highest open battle " + mTeleport.maxOpenLevel);
        return 0;
    }

    private static void Play(float seconds)
    {
        // Frames of 0.05 s, about 20 per second played; float rounding in t can add one frame.
        for (float t = 0f; t < seconds; t += 0.05f)
        {
            Engine.PlayFrame(0.05f);
        }
    }

    private static void Show(string step)
    {
        GUIBattle gui = GUIBattle.use;
        Console.WriteLine("== " + step);
        Console.WriteLine("   energy " + gui.textEnergy.text + " | waves " + gui.countBalanceWave.text + "/" + gui.maxBalanceWave.text +
            " | time " + gui.txtTime.text + " | kills " + gui.txtKillMonsters.text + " | target " + gui.healthFinishTargetEnemy.text +
            " | adviser: " + scene.adviser.text);
    }
}
