/*
 * Window class for the item-properties dialog; NonShared makes MEF create a fresh instance for
 * each import.
 */
using System.ComponentModel.Composition;
using System.Windows;


namespace ItemProperties.View
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class ItemPropertiesDialog : Window
    {
        public ItemPropertiesDialog()
        {
            InitializeComponent();
        }
    }
}
