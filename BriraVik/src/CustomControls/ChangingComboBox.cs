using System.Windows.Controls;

namespace BriraVik.CustomControls
{
    /// <summary>
    /// Расширенный контрол, вызывающий событие перед сменой выбранного элемента.
    /// </summary>
    public class ChangingComboBox : ComboBox {
        /// <summary>
        /// Предварительно уведомляет о смене выбранного элемента.
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        public delegate void PreviewSelectionChangedDelegate(object sender, SelectionChangedEventArgs e);

        /// <summary>
        /// Событие происходящее перед сменой.
        /// </summary>
        public event PreviewSelectionChangedDelegate PreviewSelectionChanged;

        /// <summary>
        /// Выбранный элемент на текущий момент.
        /// В случае отклонения смены, этот метод используеться для переназначения
        /// индекса старому выбранному элементу.
        /// </summary>
        private int _curSelectedIndex = -1;

        private bool _nowSelectedIndexrestored;

        /// <summary>
        /// Subscribers may set e.Handled to refuse the change; the old index is then restored.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Blocks the recursive SelectionChanged raised by the restore below, so neither
            // subscribers nor base see it.
            if (_nowSelectedIndexrestored) return;

            PreviewSelectionChanged?.Invoke(this, e);


            if(!e.Handled) {
                // Base raises SelectionChanged only for accepted changes.
                base.OnSelectionChanged(e);
                 // запоминаем текущий выбранный элемент
                _curSelectedIndex = SelectedIndex;
            } else {
                // The flag must be set before assigning SelectedIndex, since the assignment
                // re-enters this method synchronously.
                _nowSelectedIndexrestored = true;
                SelectedIndex = _curSelectedIndex;
                _nowSelectedIndexrestored = false;
            }
        }
    }
}
