/*
 * Carries a user's id and full name, as built by DataLayer.GetUsers.
 */
namespace BPMIntegrationPlugin.Models
{
    class ExportUser
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
