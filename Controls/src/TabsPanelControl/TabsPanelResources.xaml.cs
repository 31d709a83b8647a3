using System.CodeDom.Compiler;
using System.Windows;

// ReSharper disable once CheckNamespace
namespace Controls.TabsPanelControl
{
    // ReSharper disable once CheckNamespace
    public partial class TabsPanelResources : ResourceDictionary
    {
        /// <summary>
        /// Compiles the XAML dictionary so the converter can look up styles by key without it being
        /// merged into app resources.
        /// </summary>
        public TabsPanelResources()
        {
            InitializeComponent();
        }
    }
}
