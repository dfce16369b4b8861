/*
 * Checks which infoBattle StartInit makes shared: the one held in the private _use field when set,
 * otherwise the component itself.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests : BattleTest
{
    [Fact]
    public void StartInitMakesTheComponentOrTheAssignedInstanceTheSharedOne()
    {
        Assert.Equal(100, infoBattle.GetTurretSetting(Turret.listSubTypeTurret.Lookout).cost);

        infoBattle other = new GameObject("other").AddComponent<infoBattle>();
        other.settings = new infoActiveObjectsSettings.Turret[] { new infoActiveObjectsSettings.Turret { cost = 7 } };
        // Reflection points the private _use at the scene controller, so StartInit keeps the
        // controller's cost of 100 instead of 7.
        typeof(infoBattle).GetField("_use", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(other, scene.controller);
        other.StartInit();
        Assert.Equal(100, infoBattle.GetTurretSetting(Turret.listSubTypeTurret.Lookout).cost);

        // With _use cleared, other becomes the shared instance, so the lookup returns its cost of
        // 7.
        typeof(infoBattle).GetField("_use", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(other, null);
        other.StartInit();
        Assert.Equal(7, infoBattle.GetTurretSetting(Turret.listSubTypeTurret.Lookout).cost);
        Object.Destroy(other.gameObject);
    }
}
