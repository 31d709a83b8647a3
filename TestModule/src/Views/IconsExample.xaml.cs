using System.Windows;
using System.Windows.Controls;

namespace TestModule.Views
{
  /// <summary>
  /// Логика взаимодействия для IconsExample.xaml
  /// </summary>
  public partial class IconsExample : UserControl
  {
    /// <summary>
    /// Only loads the XAML; DataContext is not set here.
    /// </summary>
    public IconsExample()
    {
      InitializeComponent();
    }
  }
}
