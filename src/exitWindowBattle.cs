using UnityEngine;

/// <summary>
/// The summary window shown after a battle.
/// </summary>
public class exitWindowBattle : MonoBehaviour
{
    public UILabel textLevel, textLevelMaxWin, textStars, textAward;
    public UISprite iconBattle;
    /// <summary>
    /// Used fireball scrolls, spell books, ammunition, healing salves and energy potions.
    /// </summary>
    public UILabel[] textUsed;

    public void updateInfo(int currentLevel, int levelMaxWin, int countStars, int finishAwardBonus, string icon,
        int usedFlameScroll, int usedSpellBook, int usedAmmunition, int usedHealingSalve, int usedEnergyPotion)
    {
        StartInit(icon, new int[] { usedFlameScroll, usedSpellBook, usedAmmunition, usedHealingSalve, usedEnergyPotion });
        textLevel.text = currentLevel.ToString();
        textLevelMaxWin.text = levelMaxWin.ToString();
        textStars.text = countStars.ToString();
        textAward.text = finishAwardBonus.ToString();
    }

    public void StartInit(string icon, int[] used)
    {
        textLevel.text = textLevelMaxWin.text = textStars.text = textAward.text = string.Empty;
        iconBattle.spriteName = icon;
        for (int i = 0; i < textUsed.Length; i++)
        {
            textUsed[i].text = used[i].ToString();
        }
        gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// The close button. The summary holds the camera and the battle start until it is closed.
    /// </summary>
    public void Close()
    {
        gameObject.SetActiveRecursively(false);
        DragCamera.Stopped = false;
        Battle.Starting = false;
    }
}
