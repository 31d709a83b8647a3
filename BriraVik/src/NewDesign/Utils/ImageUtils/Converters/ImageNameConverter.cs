/*
 * Builds and parses icon UIDs of the form theme + separator + name, using '_' for local icons and
 * '|' for remote ones, and copies the parsed parts onto a BaseIconEntity. CreateUid joins the
 * parts, and GetThemeFromUid and GetNameFromUid split them back. The UpdateIconEntityUid overloads
 * and GenerateNewUid use these to fill an entity or to re-key a UID from one separator to another.
 */
using BriraVik.NewDesign.Utils.ImageUtils.Entities;

namespace BriraVik.NewDesign.Utils.ImageUtils.Converters
{
    public static class ImageNameConverter
    {
        public const char LOCAL_SEPARATOR = '_';

        public const char REMOTE_SEPARATOR = '|';

        public enum IconType
        {
            Local = 0,

            Remote = 1,
        }

        #region METHODS

        public static string CreateUid(string theme, string icon, IconType type)
        {
            // For example, theme "dark", icon "home" and Local give "dark_home". If a part
            // contains the separator, the getters below cannot split the UID back.
            var result = string.Format("{0}{1}{2}", theme, type == IconType.Local ? LOCAL_SEPARATOR : REMOTE_SEPARATOR,
                icon);
            return result;
        }

        public static string GetThemeFromUid(string uid, IconType type)
        {
            var split = uid.Split(type == IconType.Local ? LOCAL_SEPARATOR : REMOTE_SEPARATOR);
            // Exactly two parts are required, so "dark_home_big" or a UID without the separator
            // yields null, and a null uid throws.
            if (split.Length != 2) return null;
            var theme = split[0];
            return theme;
        }

        public static string GetNameFromUid(string uid, IconType type)
        {
            var split = uid.Split(type == IconType.Local ? LOCAL_SEPARATOR : REMOTE_SEPARATOR);
            if (split.Length != 2) return null;
            var icon = split[1];
            return icon;
        }

        public static bool UpdateIconEntityUid(BaseIconEntity entity, string uid, IconType type)
        {
            var theme = GetThemeFromUid(uid, type);
            var icon = GetNameFromUid(uid, type);
            // The entity is left untouched when either part is null or empty, as with "_home" or
            // "dark_".
            if (string.IsNullOrEmpty(theme) || string.IsNullOrEmpty(icon)) return false;
            entity.UID = uid;
            entity.Theme = theme;
            entity.Name = icon;
            return true;
        }

        public static bool UpdateIconEntityUid(BaseIconEntity entity, string old_uid, char old_separator,
            IconType type)
        {
            // Only the first separator splits the UID, so "dark_home_big" with '_' gives theme
            // "dark" and icon "home_big". An index below 1 means either no separator or an empty
            // theme.
            var index = old_uid.IndexOf(old_separator);
            if (index < 1) return false;
            var theme = old_uid.Substring(0, index);
            var icon = old_uid.Substring(index + 1, old_uid.Length - 1 - index);
            var new_uid = CreateUid(theme, icon, type);
            if (string.IsNullOrEmpty(new_uid) || string.IsNullOrEmpty(theme) || string.IsNullOrEmpty(icon))
                return false;
            entity.UID = new_uid;
            entity.Theme = theme;
            entity.Name = icon;
            return true;
        }

        public static string GenerateNewUid(string old_uid, char old_separator, IconType type)
        {
            var index = old_uid.IndexOf(old_separator);
            // Unlike the overload above, an empty icon is accepted here, so "dark_" re-keyed to
            // Remote becomes "dark|".
            if (index < 1) return null;
            var theme = old_uid.Substring(0, index);
            var icon = old_uid.Substring(index + 1, old_uid.Length - 1 - index);
            var new_uid = CreateUid(theme, icon, type);
            return new_uid;
        }

        #endregion METHODS
    }
}
