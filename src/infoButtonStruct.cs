using UnityEngine;

/// <summary>
/// One HUD button. A class, not a struct: callers change the button through the reference they
/// hold.
/// </summary>
public class infoButtonStruct : MonoBehaviour
{
    public UISprite myBack, myIcon;
    /// <summary>
    /// The lock icon.
    /// </summary>
    public UISprite myOtherIcon;
    public UILabel myText, myLevel;
    public UIFilledSprite myFill;
    /// <summary>
    /// Takes the clicks; its name is the tooltip id.
    /// </summary>
    public Collider myCol;

    public bool isDragonLink, isConsumable, notBlockedFilling;

    public bool isActive;
    public bool isBlocked;
    public float timeCoolDown;

    private bool allowed;
    private int _value;

    /// <summary>
    /// The cost or the stock, shown on the button.
    /// </summary>
    public int value
    {
        get { return _value; }
        set
        {
            _value = value;
            myText.text = value.ToString();
        }
    }

    public bool isAvailable { get { return allowed && !isBlocked; } }

    public bool Show
    {
        get { return gameObject.active; }
        set { gameObject.SetActiveRecursively(value); }
    }

    public Vector3 pos { set { transform.localPosition = value; } }

    public bool ActiveNotBlocked { set { Active(value); } }

    public void InActive(bool _allowed, int _value)
    {
        allowed = _allowed;
        isBlocked = !_allowed;
        value = _value;
        myOtherIcon.enabled = !_allowed;
        Active(_allowed);
    }

    public void Active(bool state)
    {
        myCol.enabled = state;
    }

    public void Active(bool state, float kef, bool locked, bool flag)
    {
        Active(state);
        myOtherIcon.enabled = locked;
    }

    public void Hide(Vector3 _pos)
    {
        pos = _pos;
        Show = false;
    }

    public void updateInfo(bool locked, int cost, string costText, bool lockIcon)
    {
        isBlocked = locked;
        value = cost;
        myText.text = costText;
        myOtherIcon.enabled = lockIcon;
    }

    public void updateLevelShow(int current, int max)
    {
        myLevel.text = current == 0 && max == 0 ? string.Empty : current + "/" + max;
    }
}
