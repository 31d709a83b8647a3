/*
 * Stores themed images as plain files: a fixed folder under the root given to Init holds one
 * subdirectory per theme, and each file inside is an image whose name includes its extension. Init
 * must run first, and until then every theme and image operation returns null or false. File
 * system errors are caught and reported the same way, so callers cannot tell a missing file from a
 * failed read. LoadExternalImage reads any path and does not depend on Init, and the default theme
 * name map is built lazily from resource strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BriraVik.Properties;

namespace BriraVik.NewDesign.Utils.ImageUtils.ImageFileProviders.FileManagers
{
    using Resources = BriraVik.Properties.Resources;
    public class DirectRootImageFileManager : IImageFileManager
    {
        #region Constants

        /// <summary>
        /// Folder name appended to the root passed to Init; all theme directories live inside it.
        /// </summary>
        private const string IMAGE_DIRECTORY_NAME = "NJM_IMAGES";

        #endregion

        #region Fields

        /// <summary>
        /// Keys for GetDefaultIconThemeNameMap; each key is also the resource string name for its
        /// display text.
        /// </summary>
        private readonly IReadOnlyCollection<string>
            _defaultThemeNames
                = new List<string>
                {
                    "Misc",
                    "Sport",
                    "Music",
                    "Business",
                    "Event",
                    "Media",
                    "Themed"
                };

        private string _imageDirectoryPath;
        /// <summary>
        /// Built on the first call to GetDefaultIconThemeNameMap and reused afterwards.
        /// </summary>
        private Dictionary<string, string> _defaultThemeNameMap;

        #endregion

        #region Properties

        public string BackgroundThemeName => "Backgrounds";
        public bool Initialized { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Path.Combine never returns null, so any root it accepts marks the manager initialized; a
        /// null root makes Path.Combine throw instead.
        /// </summary>
        public void Init(string root_path)
        {
            _imageDirectoryPath = Path.Combine(root_path, IMAGE_DIRECTORY_NAME);

            if (_imageDirectoryPath != null)
            {
                Initialized = true;
            }
        }

        /// <summary>
        /// Always returns false without touching the disk.
        /// </summary>
        public bool SynchronizeLocalDirectory(List<string> image_extentions)
        {
            return false;
        }

        public List<string> GetThemeNames()
        {
            if (!Initialized)
            {
                return null;
            }

            try
            {
                // Strips the image directory path and its separator from each full path, leaving
                // only the folder name, so <images>\Sport becomes Sport.
                var theme_names = Directory
                    .GetDirectories(_imageDirectoryPath)
                    .Select(s => s.Remove(0, _imageDirectoryPath.Length + 1))
                    .ToList();

                return theme_names;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public List<string> GetImageNames(string theme)
        {
            if (!Initialized)
            {
                return null;
            }

            var theme_dir_path = Path.Combine(_imageDirectoryPath, theme);

            try
            {
                // A missing theme returns null rather than an empty list.
                if (!Directory.Exists(theme_dir_path))
                {
                    return null;
                }

                var image_names = Directory
                    .GetFiles(theme_dir_path)
                    .Select(s => s.Remove(0, theme_dir_path.Length + 1))
                    .ToList();

                return image_names;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool IsImageExist(string theme, string name)
        {
            if (!Initialized)
            {
                return false;
            }

            try
            {
                var full_path_to_local_file = Path.Combine
                (
                    _imageDirectoryPath,
                    theme, name
                );

                var result = File.Exists(full_path_to_local_file);

                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The format comes from the file extension alone, so a .jpg file is reported as Jpeg
        /// without its contents being read; an unsupported extension fails before any disk access.
        /// </summary>
        public bool GetImage(string theme, string name, out byte[] data, out ImageFormat format)
        {
            data = null;
            format = ImageFormat.None;

            if (!Initialized)
            {
                return false;
            }

            var path = Path.Combine(_imageDirectoryPath, theme, name);
            format = Path.GetExtension(path).ToImageFormat();

            if (!Initialized || format == ImageFormat.None)
            {
                return false;
            }

            try
            {
                if (!File.Exists(path))
                {
                    return false;
                }

                data = File.ReadAllBytes(path);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the theme directory on demand; with overwrite false, an existing file makes the
        /// method return false and leaves the file untouched.
        /// </summary>
        public bool SaveImage(string theme, string name, byte[] data, bool overwrite = true)
        {
            if (!Initialized)
            {
                return false;
            }

            try
            {
                var path = Path.Combine(_imageDirectoryPath, theme);

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                var file_path = Path.Combine(_imageDirectoryPath, theme, name);

                if (File.Exists(file_path) && !overwrite)
                {
                    return false;
                }

                File.WriteAllBytes(file_path, data);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteImage(string theme, string name)
        {
            if (!Initialized)
            {
                return false;
            }

            var path = Path.Combine(_imageDirectoryPath, theme, name);

            try
            {
                if (!File.Exists(path))
                {
                    return false;
                }

                File.Delete(path);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool AddTheme(string theme)
        {
            if (!Initialized)
            {
                return false;
            }

            var path = Path.Combine(_imageDirectoryPath, theme);

            try
            {
                if (Directory.Exists(path))
                {
                    return false;
                }

                Directory.CreateDirectory(path);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A theme that does not exist counts as deleted. Directory.Delete without the recursive
        /// flag throws for a non-empty folder; the exception is caught and false is returned, so
        /// only empty themes can be removed.
        /// </summary>
        public bool DeleteTheme(string theme)
        {
            if (!Initialized)
            {
                return false;
            }

            var path = Path.Combine(_imageDirectoryPath, theme);

            try
            {
                if (!Directory.Exists(path))
                {
                    return true;
                }

                Directory.Delete(path);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes a full path rather than a theme and name, works before Init, and serves the path
        /// uids handled by ImageFactory.
        /// </summary>
        public bool LoadExternalImage(string image_path, out byte[] data, out ImageFormat format)
        {
            data = null;
            format = Path.GetExtension(image_path).ToImageFormat();

            if (format == ImageFormat.None)
            {
                return false;
            }

            try
            {
                if (!File.Exists(image_path))
                {
                    return false;
                }

                data = File.ReadAllBytes(image_path);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps each default theme to its localized display name, falling back to the theme name
        /// when the resource string is missing. Returns a copy so callers can change it without
        /// altering the cached map.
        /// </summary>
        public Dictionary<string, string> GetDefaultIconThemeNameMap()
        {
            var theme_name_map = _defaultThemeNameMap 
                ?? (_defaultThemeNameMap = _defaultThemeNames
                     .ToDictionary
                     (
                        x => x, 
                        x => Resources.ResourceManager.GetString(x) ?? x
                     ));

            return new Dictionary<string, string>(theme_name_map);
        }

        #endregion
    }
}
