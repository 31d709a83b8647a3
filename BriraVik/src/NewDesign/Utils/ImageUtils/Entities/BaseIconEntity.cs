/*
 * Icon identity whose UID ImageNameConverter joins from Theme and Name.
 */
namespace BriraVik.NewDesign.Utils.ImageUtils.Entities
{
    public abstract class BaseIconEntity
    {
        public string UID { get; set; }

        public string Name { get; set; }

        public string Theme { get; set; }
    }
}
