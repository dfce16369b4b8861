/// <summary>
/// The tooltip's content types.
/// </summary>
public static class mTooltip
{
    public enum typeMain
    {
        Turret,
        TurretUnit,
        DragonSkillActive,
        TurretSkillUpgrade,
        DragonSkillPassive
    }

    /// <summary>
    /// Label ids of the title and the text, then three rows of a label id and its value. A label id
    /// of -1 is no row.
    /// </summary>
    public struct InfoWriteIn
    {
        public int idTitle, idText, id1, id2, id3;
        public string value1, value2, value3;

        public InfoWriteIn(int _idTitle, int _idText, int _id1, string _value1, int _id2, string _value2, int _id3, string _value3)
        {
            idTitle = _idTitle;
            idText = _idText;
            id1 = _id1;
            value1 = _value1;
            id2 = _id2;
            value2 = _value2;
            id3 = _id3;
            value3 = _value3;
        }
    }
}
