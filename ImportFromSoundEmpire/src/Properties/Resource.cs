// The strings of the SoundEmpire import (its resource designer file is not in the tree): read from
// Resource.resx beside this file.
using System.Resources;

namespace ImportFromSoundEmpire
{
    internal class Resource
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager(typeof(Resource))); }
        }
    }
}
