/*
 * Settings object with an id and a read-only setting type, read from and written to a
 * Solrovan.IValueContainer.
 */
namespace RouterManualControl
{
    public interface ILayoutSettings
    {
        string Id { get; set; }
        string SettingType { get; }

        void Load(Solrovan.IValueContainer container);
        void Save(Solrovan.IValueContainer container);
    }
}
