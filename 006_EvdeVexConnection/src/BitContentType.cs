namespace EvdeVex.Connection
{
    /// <summary>
    /// Content kind of a BIT frame. Txt is 0, so a frame built without a type is sent as text.
    /// </summary>
    public enum BitContentType
    {
        Txt = 0,
        XMLType,
        ByteType
    }
}
