/*
 * Holds the IRouterControlSettings with Load, Update and Save, and an OnSettingsUpdateEvent for
 * subscribers.
 */
namespace RouterManualControl
{
    public interface IRouterSettingsManager
    {
        event SettingsUpdateEvent OnSettingsUpdateEvent;
        IRouterControlSettings Settings { get; }
        void Load();
        void Update();
        void Save();
    }
}
