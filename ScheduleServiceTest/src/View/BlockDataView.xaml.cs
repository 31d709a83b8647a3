using System.ComponentModel.Composition;

using Contracts;
using Controls.Services;
using System.Windows.Controls;
using System.Windows;

namespace ScheduleServiceTest.View
{
    ///<summary>
    /// Modal dialog window for editing block data.
    ///</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class BlockDataView : Window
    {
        public BlockDataView()
        {
            this.InitializeComponent();
        }
    }
}
