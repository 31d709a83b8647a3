/*
 * Directs load and save requests for one value location to a matrix control instead of to the base
 * class events. The control and the location are fixed at construction and used on every call.
 */
using System.Collections.Generic;
using Solrovan.Plugins;
using MatrixTypes;
using D3API.Common.ValueContainer;
using D3API.Common.Generic;
using Solrovan;

namespace RouterManualControl
{
    public class CustomSettingManager : CustomItemManager
    {
        MaxtixControl matrixCtrl;
        ICommonValueLocation valueLocation;

        public CustomSettingManager(MaxtixControl ctrl, ICommonValueLocation location)
        {
            this.matrixCtrl = ctrl;
            valueLocation = location;
        }

        /// <summary>
        /// Unlike the base version, this does not raise OnTryLoadItems. It clears the list and asks
        /// the control for the values at this manager's location.
        /// </summary>
        public override void LoadItems()
        {
            Items.Clear();
            matrixCtrl.GetValuesList(valueLocation);
        }

        public override void TrySaveItem(ICustomItem item)
        {
            matrixCtrl.SaveValue(item);
        }

        public override void TrySaveItems(List<ICustomItem> items)
        {
            matrixCtrl.SaveValues(items);
        }
    }
}
