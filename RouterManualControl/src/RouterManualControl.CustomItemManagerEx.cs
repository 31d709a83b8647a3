/*
 * Extends the custom item container with a value location, letting one entity carry both its items
 * and the location they belong to.
 */
using Solrovan.Plugins;
using MatrixTypes;
using D3API.Common.ValueContainer;

namespace RouterManualControl
{
    public class CustomItemEntityEx : CustomItemEntity, ICustomItemEntityEx
    {
        ICommonValueLocation valueLocation;
        public ICommonValueLocation Location
        {
            get { return valueLocation; }
            set { valueLocation = value; }
        }
    }
}
