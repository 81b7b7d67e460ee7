namespace IOU
{
    /// <summary>
    /// The kind of value a GameData holds.
    /// </summary>
    public enum DATA_TYPE
    {
        NONE, INT, FLOAT, BOOL, STRING
    }
}
