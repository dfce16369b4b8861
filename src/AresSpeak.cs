using UnityEngine;

/// <summary>
/// The adviser's speech bubble.
/// </summary>
public class AresSpeak : MonoBehaviour
{
    private static AresSpeak use;

    public UILabel message;

    void Awake()
    {
        use = this;
    }

    public static void ShowMessage(string text)
    {
        use.message.text = text;
    }
}
