using System.Windows;
using System.Windows.Controls;

namespace TestModule.Views
{
  /// <summary>
  /// Логика взаимодействия для DialogsExample.xaml
  /// </summary>
  public partial class DialogsExample : UserControl
  {
    /// <summary>
    /// Only loads the XAML; DataContext is not set here.
    /// </summary>
    public DialogsExample()
    {
      InitializeComponent();
    }
  }
}
