/*
 * Modal dialog for editing a layout item's title. It opens with the name box focused and its text
 * selected. On OK it rejects a title that another layout in LayoutsAll already uses, or one that
 * fails NameValidationRule, showing a message and keeping the window open. The outcome is stored
 * in the window's message-box result attached property, which ShowEditDialog reads back after the
 * modal loop ends, so callers apply the edit only on OK.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Controls.AttachedProperties;
using NjmEditorModule.ViewModels;
using NjmEditorModule.Validation;
using NjmEditorModule.Properties;
using NJM.Model;

namespace NjmEditorModule.Views
{
    /// <summary>
    /// Логика взаимодействия для LayoutItemEditWindow.xaml
    /// </summary>
    public partial class LayoutItemEditWindow : Window
    {
        public LayoutItemEditViewModel ViewModel
        {
            // Yields null when the DataContext is not a LayoutItemEditViewModel, and Ok_OnClick
            // then skips the duplicate-title check entirely.
            get { return DataContext as LayoutItemEditViewModel; }
        }

        public LayoutItemEditWindow()
        {
            InitializeComponent();

            Loaded += LayoutItemEditWindow_Loaded;
        }

        /// <summary> Устанавливает фокус на поле имени и выделяет его текст. </summary>
        private void LayoutItemEditWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(tbName);
            tbName.CaretIndex = tbName.Text.Length;
            tbName.SelectAll();
        }

        //--------------------------------------------------------------------
        /// <summary> Применяет редактирование и закрывает окно. </summary>
        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                // The Id comparison excludes the layout being edited, so keeping its own title
                // passes. For example, when editing Id "3" titled "A", retyping "A" passes, but
                // typing the title of Id "5" is rejected.
                if (ViewModel.LayoutsAll.Any((x) => x.Title == tbName.Text && ViewModel.JLayout.Id != x.Id))
                {
                    MessageBox.Show(string.Format(NjmEditorModule.Properties.Resources.mbDuplicatedLayoutTitle, tbName.Text));
                    return;
                }
            }

            if (!NameValidationRule.IsValidName(tbName.Text))
            {
                MessageBox.Show(NjmEditorModule.Properties.Resources.textIncorrectName);
                return;
            }

            // The result is set before Close so that ShowEditDialog can read it once ShowDialog
            // returns.
            WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.OK);
            Close();
        }

        //--------------------------------------------------------------------
        /// <summary> Закрываем текущее окно. </summary>
        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.Cancel);
            Close();
        }

        /// <summary> Создаем и выводим на экран окно. </summary>
        public static MessageBoxResult ShowEditDialog(LayoutItemEditViewModel context, Window owner = null)
        {
            if (context == null)
            {
                // A null context shows no window and reports No, which callers checking for OK
                // treat as not applied.
                return MessageBoxResult.No;
            }

            var dialog = new LayoutItemEditWindow
            {
                Owner = owner,
                DataContext = context,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            dialog.ShowDialog();
            // Reads the result stored by the OK or Cancel handler.
            return WindowAttachedProperties.GetMessageBoxResult(dialog);
        }
    }
}
