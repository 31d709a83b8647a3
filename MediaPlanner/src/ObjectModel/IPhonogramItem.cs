using System.Collections.Generic;
namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A spot (phonogram) as a media plan's show spot holds it.
    /// </summary>
    public interface IPhonogramItem
    {
        /// <summary>The spot's fields as the database stores them.</summary>
        Dictionary<string, object> GetParameters();
    }
}
