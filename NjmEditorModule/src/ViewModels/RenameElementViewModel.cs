/*
 * Runs a modal dialog in which the user picks a name that a caller-supplied predicate accepts.
 * Text is the edited name, and every change to it re-checks whether Ok is enabled: Ok needs
 * trimmed text that is not blank and that the predicate accepts. Generate fills Text with random
 * names until the predicate accepts one. ShowDialog blocks in OpenDialog and returns OK only when
 * the Ok command closed the dialog.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using NjmEditorModule.Properties;


namespace NjmEditorModule.ViewModels
{
	class RenameElementViewModel : DialogViewModel
	{
		public string Title { get; private set; }

		string _text;
		public string Text
		{
			get { return _text; }
			set
			{
				SetProperty(ref _text, value);
				// The constructor sets Text before Ok exists, so Ok is still null on that first
				// set and this check skips the refresh.
				var ok = Ok as DelegateCommand;
				if (ok != null)
					ok.RaiseCanExecuteChanged();
			}
		}
		
		public ICommand Generate { get; private set; }
		public ICommand Ok { get; private set; }
		public ICommand Cancel { get; private set; }

		string _name;
		Predicate<string> _predicate;
		MessageBoxResult _result;


		public RenameElementViewModel(string title, string name, Predicate<string> predicate)
		{
			Title = title;
			Text = name;

			Generate = new DelegateCommand(OnGenerate, CanGenerate);
			Ok = new DelegateCommand(OnOk, CanOk);
			Cancel = new DelegateCommand(OnCancel, CanCancel);

			_name = name;
			_predicate = predicate;
		}

		public MessageBoxResult ShowDialog(DialogViewModel parent)
		{
			// Cancel is the default, so closing the dialog without the Ok command reports Cancel.
			_result = MessageBoxResult.Cancel;
			OpenDialog(parent);
			return _result;
		}

		bool CanGenerate()
		{
			return true;
		}

		void OnGenerate()
		{
			Text = GenerateUniqueRandomizedName(_name, _predicate);
		}

		bool CanOk()
		{
			// The predicate sees the trimmed text, while Text itself stays as typed.
			var Text = this.Text.Trim();
			if (string.IsNullOrWhiteSpace(Text))
				return false;

			return _predicate(Text);
		}

		void OnOk()
		{
			_result = MessageBoxResult.OK;
			CloseDialog();
		}

		bool CanCancel()
		{
			return true;
		}

		void OnCancel()
		{
			_result = MessageBoxResult.Cancel;
			CloseDialog();
		}

		static string GenerateUniqueRandomizedName(string name, Predicate<string> predicate)
		{
			var text = GenerateRandomizedName(name);
			// The loop does not return until the predicate accepts a candidate.
			while (!predicate(text))
				text = GenerateRandomizedName(name);

			return text;
		}

		static string GenerateRandomizedName(string name)
		{
			// Next(1000,9999) yields 1000 to 9998, so "Clip" becomes something like "Clip 4821 "
			// followed by the current date and time in the current culture's format.
			var rnd = new Random();
			return string.Format("{0} {1} {2}", name, rnd.Next(1000,9999), DateTime.Now.ToString());
		}
	}
}
