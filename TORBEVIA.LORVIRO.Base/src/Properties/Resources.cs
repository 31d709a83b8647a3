namespace TORBEVIA.LORVIRO.Base.Properties
{
    /// <summary> The resources (Resources.resx) whose strings the display names of the setting and state enums take by key. </summary>
    internal class Resources
    {
    }
}
