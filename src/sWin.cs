using UnityEngine;

/// <summary>
/// State of the game's windows and panels.
/// </summary>
public static class sWin
{
    public static bool isWinAllBattle, lastWinMessage, isShowPanelIconQuest, enabledStorage, enabledAlmanach;
    public static bool Stopped, isPauseGUIBattle, panelExit;
    public static int enabledHelpId = -1;
    public static int enabledSkillPassiveDragonIcons = -1;

    public static bool enabledRadialMenuTurret;
    public static bool enabledPanelCollections;
    public static string artefactId, artefactTitle;

    /// <summary>
    /// GUI effects by number, filled by the scene.
    /// </summary>
    public static ParticleSystem[] effects;

    /// <summary>
    /// Opens or closes the selected turret's radial menu; closing it deselects the turret.
    /// </summary>
    public static bool enabledTurretRadialMenu
    {
        set
        {
            enabledRadialMenuTurret = value;
            if (!value)
            {
                Turret.selected = null;
            }
        }
    }

    /// <summary>
    /// Opens the collections panel (19) on the artefact just found.
    /// </summary>
    public static void enabledGetArtefact(string id, string title)
    {
        artefactId = id;
        artefactTitle = title;
        enabledPanelCollections = true;
    }

    public static void DisablePanel(int index)
    {
        if (index == 19)
        {
            enabledPanelCollections = false;
        }
    }

    public static void PlayEffect(int index, int count)
    {
        effects[index].Emit(count);
    }
}
