/*
 * Loads and saves the array of button ids stored under each layout config id.
 */
namespace BriraVik.NewDesign.UserButtons.ConfigProvider
{
    public interface IUserButtonConfigProvider
    {
        string[] GetConfig(string layout_config_id);
        void SaveConfig(string layout_config_id, string[] button_ids);
    }
}
