/*
 * Zoom directions plus Stop; In = 0 is the default value.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
    public enum CameraZoomType
    {
        In              = 0,
        Out             = 1,
        Stop            = 2
    }
}
