
/*
 * Declares an empty public class with no members, state or behavior.
 */
namespace D3API.Common.Plugin.SpecificPlugins
{
    public class ViDiGoIntegrationBasePlugin
    {
    }
}
