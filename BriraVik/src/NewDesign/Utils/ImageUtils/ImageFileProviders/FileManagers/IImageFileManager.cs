/*
 * Manages themed image files, where each image is addressed by a theme name and an image name.
 * Callers check Initialized, can synchronize the local directory against a list of extensions,
 * then list, read, save and delete images and add or delete themes; most operations report success
 * as a bool.
 */
using System.Collections.Generic;

namespace BriraVik.NewDesign.Utils.ImageUtils.ImageFileProviders.FileManagers
{
    public interface IImageFileManager
    {
        bool Initialized { get; }

        string BackgroundThemeName { get; }

        bool SynchronizeLocalDirectory(List<string> image_extentions);

        List<string> GetThemeNames();
        Dictionary<string, string> GetDefaultIconThemeNameMap();

        List<string> GetImageNames(string theme);

        bool IsImageExist(string theme, string name);

        bool GetImage(string theme, string name, out byte[] data, out ImageFormat format);

        bool SaveImage(string theme, string name, byte[] data, bool overwrite = true);

        bool DeleteImage(string theme, string name);
        bool LoadExternalImage(string image_path, out byte[] data, out ImageFormat format);

        bool AddTheme(string theme);
        bool DeleteTheme(string theme);
    }
}
