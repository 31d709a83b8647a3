/*
 * Three commands that each build a DialogViewModel and show it through the main view model's
 * WindowService. They give a question with Yes, a custom No and Cancel, an exclamation message
 * with OK, and a resizable information message with OK.
 */
using System.Windows;
using System.Windows.Input;
using Controls.DialogsNs;
using Controls.DialogsNs.Common;
using Controls.DialogsNs.StandartDialogs;
using Infrastructure.Prism;

using Microsoft.Practices.Prism.Commands;

namespace TestModule.ViewModels
{
	class TestDialogsViewModel : NotificationObjectEx
	{
		/// <summary>
		/// WindowService is read from here at each click, so the main view model may set it after
		/// this object is built.
		/// </summary>
		private TestModuleMainViewModel _mainVm;

		public ICommand ShowDialogTestCommand { get; private set; }
		public ICommand ShowDialogExclamationCommand { get; private set; }
		public ICommand ShowDialogInformationCommand { get; private set; }

		public TestDialogsViewModel(TestModuleMainViewModel mainVm)
		{
			ShowDialogTestCommand = new DelegateCommand(OnShowDialogTest);
			ShowDialogExclamationCommand = new DelegateCommand(OnShowExclamation);
			ShowDialogInformationCommand = new DelegateCommand(OnShowInformation);
			_mainVm = mainVm;
		}

		void OnShowDialogTest()
		{
			// The No button carries its own command that shows a message box; Yes and Cancel are
			// the shared predefined buttons.
			var dialgoData = new DialogViewModel(
				"Вопрос",
				new DialogContent("Вам нравится это диалоговое окно?", DialogIcon.Question),
				new[]
				{
					DialogButtonViewModel.Yes,
					new DialogButtonViewModel("No", new DelegateCommand<IDialogButton>((IDialogButton btn) => { MessageBox.Show("Принимается только положительный ответ!");}) ),
					DialogButtonViewModel.Cancel,
				}
				);
			this._mainVm.WindowService.ShowDialog(dialgoData);
		}

		void OnShowExclamation()
		{
			var dialgoData = new DialogViewModel(
				"Такого ещё не было...",
				"Solrovan 3 скоро взорвёт рынок своими инновационными решениями. Это радикально новый продукт компании Garlenor, призванный существенно расширить функционал программного обеспечения для эфирных радио и телестанций!"
				);
			// The two-string constructor is given no icon, so the icon is set on the created
			// content afterwards.
			dialgoData.DialogContent.ContentIcon = DialogIcon.Exclamation;
			dialgoData.SetButtons(DialogButtonViewModel.OK);
			this._mainVm.WindowService.ShowDialog(dialgoData);
		}

		void OnShowInformation()
		{
			var dialgoData = new DialogViewModel(
				"Информация",
				"До выхода Solrovan 3 осталось *** дней!"
				);
			dialgoData.DialogContent.ContentIcon = DialogIcon.Information;
			// Unlike the other two, this dialog may be resized, maximized and minimized.
			dialgoData.WindowResizeMode = ResizeMode.CanResize;
			dialgoData.CanMaximize = true;
			dialgoData.CanMinimize = true;
			dialgoData.SetButtons(DialogButtonViewModel.OK);
			this._mainVm.WindowService.ShowDialog(dialgoData);
		}
	}
}
