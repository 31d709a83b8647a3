namespace Controls.DialogsNs.Common
{
    /// <summary>
    /// Кнопка, которой закрыто окно сообщения (IDialogViewModel.Result).
    /// Custom (значение по умолчанию, его получает кнопка из конструктора с заголовком и командой) выполняет
    /// свою команду и оставляет окно открытым.
    /// </summary>
    public enum DialogButton
    {
        Custom,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No
    }
}
