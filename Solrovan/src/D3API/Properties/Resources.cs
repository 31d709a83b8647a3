namespace D3API.Properties
{
    /// <summary>
    /// Display names of the schedule block types (AirSchedule.BlockType), read by
    /// LocalizedDisplayName from Resources.resx.
    /// </summary>
    internal class Resources
    {
    }
}
