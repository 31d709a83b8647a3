/*
 * Handler that receives the active camera id when the program source changes.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
    public delegate void ProgramChangedEventHandler(string active_camera_id);
}
