/*
 * Asks how to resolve a name clash during a restore: keep, replace or rename. ShowDialog takes a
 * ref action that carries a remembered choice across calls. When All is ticked, the chosen action
 * is written back, so later calls return it without showing the dialog. Renaming opens a nested
 * RenameElementViewModel with this dialog as its parent, and NewName holds the accepted name.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using NjmEditorModule.ImportExport.Logic;

namespace NjmEditorModule.ViewModels
{
	class RestoreActionViewModel : DialogViewModel
	{
		public string Title { get; private set; }

		public string Message { get; private set; }
		public bool All { get; set; }
		public string NewName { get; private set; }

		public ICommand Keep { get; private set; }
		public ICommand Replace { get; private set; }
		public ICommand Rename { get; private set; }

		string _name;
		Predicate<string> _predicate;
		RestoreAction _result;

		public RestoreActionViewModel(string title, string message, string name, Predicate<string> predicate)
		{
			Title = title;
			Message = message;

			Keep = new DelegateCommand(OnKeep);
			Replace = new DelegateCommand(OnReplace);
			Rename = new DelegateCommand(OnRename);

			_name = name;
			_predicate = predicate;
		}

		public RestoreAction ShowDialog(DialogViewModel parent, ref RestoreAction action)
		{
			// A remembered Rename still opens the rename dialog for each element. If that dialog
			// is cancelled, the remembered choice is cleared to Unknown and the full dialog is
			// shown.
			if (action == RestoreAction.Rename)
			{
				var rnm = new RenameElementViewModel(Title, _name, _predicate);
				var res = rnm.ShowDialog(this);
				if (res == MessageBoxResult.OK)
				{
					NewName = rnm.Text;
					return action;
				}
				action = RestoreAction.Unknown;
			}
			else if (action != RestoreAction.Unknown)
				return action;

			// Keep is the default if the dialog closes without any of its commands.
			_result = RestoreAction.Keep;
			OpenDialog(parent);

			// For example, choosing Replace with All ticked sets action to Replace, and the next
			// call returns Replace at once.
			if (All)
				action = _result;
			return _result;
		}

		void OnKeep()
		{
			_result = RestoreAction.Keep;
			CloseDialog();
		}

		void OnReplace()
		{
			_result = RestoreAction.Replace;
			CloseDialog();
		}

		/// <summary>
		/// If the rename is cancelled, this dialog stays open so another option can be chosen.
		/// </summary>
		void OnRename()
		{
			var rnm = new RenameElementViewModel(Title, _name, _predicate);
			var res = rnm.ShowDialog(this);
			if (res == MessageBoxResult.OK)
			{
				NewName = rnm.Text;
				_result = RestoreAction.Rename;
				CloseDialog();
			}
		}
	}
}
