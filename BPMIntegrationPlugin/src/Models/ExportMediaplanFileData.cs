/*
 * Links a file reference to a media plan's MdbId and name.
 */
namespace BPMIntegrationPlugin.Models
{
    class ExportMediaplanFileData
    {
        public string File { get; set; }

        public int MdbId { get; set; }

        public string Name { get; set; }
    }
}
