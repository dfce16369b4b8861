// Stand-in for the NGUI widget library (not the real library): widgets hold their values and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIFilledSprite : UISprite
{
    public float fillAmount = 1f;
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}
