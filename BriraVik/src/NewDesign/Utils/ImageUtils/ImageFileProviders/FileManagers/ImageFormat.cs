/*
 * Formats returned by GetImage and LoadExternalImage, with None as the first value.
 */
namespace BriraVik.NewDesign.Utils.ImageUtils.ImageFileProviders.FileManagers
{
    public enum ImageFormat
    {
        None,
        Jpeg,
        Png,
        Svg,
    }
}
