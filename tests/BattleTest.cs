using System;
using UnityEngine;
using Xunit;

// infoBattle and the engine stand-in are full of static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the example's scene, loaded and started as the game starts it, and leaves
/// nothing of it running into the next.
/// </summary>
public abstract class BattleTest : IDisposable
{
    protected readonly Scene scene = Scene.Build();

    protected static GUIBattle gui { get { return GUIBattle.use; } }

    protected static void Play(float seconds)
    {
        for (float t = 0f; t < seconds; t += 0.05f)
        {
            Engine.PlayFrame(0.05f);
        }
    }

    /// <summary>
    /// Enters battle n and plays until the fade-in is over.
    /// </summary>
    protected static void Enter(int n)
    {
        infoBattle.ToBattle(n);
        Play(2f);
    }

    protected static bool[] BuyButtonsEnabled()
    {
        infoButtonStruct[] b = gui.buttonsMainPanelBattle;
        return new[] { b[0].myCol.enabled, b[1].myCol.enabled, b[2].myCol.enabled };
    }

    /// <summary>
    /// Picks the turret up, plays past the guard on the click that picked it up, and places it.
    /// </summary>
    protected static Turret Place(Turret.listTurret type, int point)
    {
        infoBattle.InputDownSelectTurret((int)type);
        Turret turret = Turret.selected;
        Play(1.1f);
        Battle.current.PlaceTurret(point);
        return turret;
    }

    public void Dispose()
    {
        // Also switches boost off and puts the time scale back.
        infoBattle.isPause = false;
        sWin.DisablePanel(19);
        foreach (GameObject root in scene.roots)
        {
            UnityEngine.Object.Destroy(root);
        }
        if (Battle.current) { UnityEngine.Object.Destroy(Battle.current.gameObject); }
        if (Battle.draggableSkillTrans) { UnityEngine.Object.Destroy(Battle.draggableSkillTrans.gameObject); }
        if (Turret.selected) { UnityEngine.Object.Destroy(Turret.selected.gameObject); }
        Engine.PlayFrame(0.05f);
    }
}
