/*
 * User settings holding only the default layout id.
 */
namespace RouterManualControl
{
    public interface IUserSettings
    {
        string DefaultLayoutId { get; set; }
    }
}
