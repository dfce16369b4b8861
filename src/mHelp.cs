/// <summary>
/// Help window state: a shown flag and two ids starting at -1.
/// </summary>
public static class mHelp
{
    public static bool isShow;
    public static int idLastOpen = -1;
    public static int idSave = -1;
}
