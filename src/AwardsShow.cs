using System.Collections;
using UnityEngine;

/// <summary>
/// Short-lived popups over the battle field: an amount and its icon.
/// </summary>
public class AwardsShow : MonoBehaviour
{
    public static AwardsShow use;

    public GameObject popup;
    public UILabel text;
    public UISprite icon;
    public float timeShow = 1.5f;

    private int countShown;

    void Awake()
    {
        use = this;
    }

    public void GetShortBonus(int count, string sprite, Vector3 pos, int extra)
    {
        Show((count > 0 ? "+" : string.Empty) + count, sprite, pos);
    }

    public void GetShortBonus(string sprite, Vector3 pos)
    {
        Show(string.Empty, sprite, pos);
    }

    private void Show(string amount, string sprite, Vector3 pos)
    {
        text.text = amount;
        icon.spriteName = sprite;
        popup.transform.position = pos;
        popup.SetActiveRecursively(true);
        countShown++;
        StartCoroutine(Hide(countShown));
    }

    /// <summary>
    /// A newer popup keeps the widgets shown for its own time.
    /// </summary>
    private IEnumerator Hide(int id)
    {
        yield return new WaitForSeconds(timeShow);
        if (countShown == id)
        {
            popup.SetActiveRecursively(false);
        }
    }
}
