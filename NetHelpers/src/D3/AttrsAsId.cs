namespace D3.Types.NetHelpers
{
    /// <summary>
    /// Ids of the predefined attributes of the media database (the ATTRIBS table).
    /// </summary>
    public enum AttrsAsId
    {
        category = 1
    }
}
