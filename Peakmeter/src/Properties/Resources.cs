namespace Peakmeter.Properties
{
    /// <summary>
    /// The strings of Properties/Resources.resx; EnumDisplayName reads them through a
    /// ResourceManager made for this type.
    /// </summary>
    internal class Resources
    {
    }
}
