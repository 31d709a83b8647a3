/*
 * A mutable pair of id and display name strings, implementing ICustomItem so it can be held in
 * PhysDeviceManager's device list.
 */
namespace Solrovan.ManCamSystem.Objects
{
    public class PhysDevice : ICustomItem
    {
        private string id;
        private string name;
        
        public PhysDevice() { }

        public PhysDevice(string id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
