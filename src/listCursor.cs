/// <summary>
/// Cursor kinds for mControl.cursor, which starts at Main.
/// </summary>
public enum listCursor
{
    Main,
    NoCast
}
