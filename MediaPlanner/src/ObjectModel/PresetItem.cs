/*
 * An empty class whose only member is a parameterless constructor.
 */
namespace MediaPlanner.ObjectModel
{
    public class PresetItem
    {
        public PresetItem()
        {
        }
    }
}
