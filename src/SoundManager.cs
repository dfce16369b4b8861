using UnityEngine;

/// <summary>
/// Sound cues. There is no audio device here, so a cue is logged as "group/clip".
/// </summary>
public static class SoundManager
{
    public static void PlayOneShot(string group, string clip)
    {
        Debug.Log(group + "/" + clip);
    }
}
