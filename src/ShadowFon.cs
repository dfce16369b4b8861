using System.Collections;
using UnityEngine;

/// <summary>
/// The screen fade.
/// </summary>
public class ShadowFon : MonoBehaviour
{
    public UISprite overlay;
    public float timeFade = 0.5f;

    /// <summary>
    /// Fades the overlay to dark or from dark, frame by frame. Real time, so a pause does not hold
    /// it.
    /// </summary>
    public IEnumerator Run(bool toDark, bool fromDark)
    {
        float from = fromDark ? 1f : 0f;
        float to = toDark ? 1f : 0f;
        float start = Time.realtimeSinceStartup;
        float t = 0f;
        overlay.alpha = from;
        while (t < 1f)
        {
            yield return null;
            t = (Time.realtimeSinceStartup - start) / timeFade;
            overlay.alpha = Mathf.Lerp(from, to, t);
        }
    }
}
