using CommonUtils.Log.Helpers;
using RemoteIssueCreator.PelrodexDataProvider;
using RemoteIssueCreator.IssueManager;
using RemoteIssueCreator.ObjectModel;
using RemoteIssueCreator.Properties;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using WpfUtils.Notifiers;
using WpfUtils.Windows.BaseViewModels;

namespace RemoteIssueCreator.ViewModels
{
	/// <summary>
	/// ViewModel окна входа
	/// </summary>
	public class LoginViewModel : BaseWindowViewModel
	{
		/// <inheritdoc/>
		public LoginViewModel(IPelrodexDataProvider pelrodex_data_provider, IIssueManager manager, bool auto_login = false)
		{
			_pelrodexDataProvider	= pelrodex_data_provider;
			_manager			= manager ?? throw new ArgumentNullException(nameof(manager));

			LoginCommand		=
				new RelayCommand(
					() => LoginClicked(),
					() => CanLogin);

			// Only the login name is prefilled; the saved password is never put into the password
			// box.
			var user_info = pelrodex_data_provider?.GetUserInfo();

			if (!string.IsNullOrEmpty(user_info?.Item1))
				LoginText = user_info.Item1;

			if (!auto_login)
				return;

			// Remember is turned on only for auto-login when a password is saved, so saving again
			// keeps the password.
			if(user_info?.Item2 == null)
				return;

			Remember = true;
		}


		#region Public props
		/// <summary>
		/// Команда авторизации, привязки аккаунта биллинга
		/// </summary>
		public ICommand LoginCommand { get; }
		
		/// <summary>
		/// Загловок окна
		/// </summary>
		public override string WindowTitle { get; set; } = Resources.LoginView_WindowTitle;

		/// <summary>
		/// Можно сохранять пароль
		/// </summary>
		public bool Remember { get; set; }

		/// <summary>
		/// Логин - e-mail
		/// </summary>
		public string LoginText { get; set; }

		/// <summary>
		/// Функция получения пароля (из View - Password - Unsecure Враппер)
		/// </summary>
		public Func<string> GetPasswordUnsecure { get; set; }

		/// <summary>
		/// Загрузка, ожидание
		/// </summary>
		public bool IsBusy
		{
			get => _isBusy;
			set
			{
				if(value == _isBusy)
					return;

				_isBusy = value;
				OnPropertyChanged(nameof(IsBusy));
			}
		}

		/// <summary>
		/// Успешно залогинен
		/// </summary>
		public bool Loggined { get; private set; }
		#endregion Public props

		#region Private props
		/// <summary>
		/// Можно нажать кнопку залогиниться - можно попробовать выполнить вход
		/// </summary>
		private bool CanLogin => !string.IsNullOrEmpty(LoginText);
		#endregion Private props

		#region Public methods
		/// <inheritdoc cref="LoginCommand"/>
		private async void LoginClicked()
		{
			IsBusy = true;
			await LoginAndSaveUserInfoAsync();
			IsBusy = false;
		}

		/// <summary>
		/// Попытка залогиниться
		/// </summary>
		/// <param name="login"></param>
		/// <param name="password"></param>
		/// <param name="silent"> Быть потише - не показывать сообщения об ошибках: сразу и без предупреждения возвращать </param>
		/// <remarks>После успешного входа, нужно вызывать SaveUserInfo, что-бы сохранилась связка логин-пароль</remarks>
		public async Task TryLoginAsync(string login, string password, bool silent)
		{
			// Starts as true, so if the check throws on the worker thread, the failure is treated
			// as a connection error.
			bool has_errors = true;
			bool result = false;

			await Task.Run(() =>
			{
				// The return value reports whether the server could be reached; result reports
				// whether the credentials were accepted.
				has_errors = !_manager.TryCheckAuthentication(new Authentication { Login = login, Password = password }, out result);
			});

			if(has_errors)
			{
				if(silent)
					return; // отчет об ошибках происходит в TryX

				MessageBox.Show(
					Resources.MB_FailedToConnectToServer,
					Resources.MB_Title_Error,
					MessageBoxButton.OK,
					MessageBoxImage.Hand);

				return;
			}

			if(!result)
			{
				if(silent)
					return; // неверный логин/пароль - не нужно писать об этом в лог

				MessageBox.Show(
					Resources.LoginView_MB_InvalidAuth,
					Resources.MB_Title_Error,
					MessageBoxButton.OK,
					MessageBoxImage.Hand);

				return;
			}

			// Loggined is only ever set to true; a failed attempt after an earlier success leaves
			// it true.
			Loggined = true;
		}
		#endregion Public methods

		#region Private methods
		/// <summary>
		/// Попытка залогиниться
		/// </summary>
		private async Task LoginAndSaveUserInfoAsync()
		{
			try
			{
				// Closing is blocked during the request, and the finally block allows it again on
				// every path.
				CanCloseWindow = false;

				await TryLoginAsync(LoginText, GetPasswordUnsecure?.Invoke(), false);

				if(!Loggined)
					return;

				// Without Remember, null is stored as the password; IssuesViewModel then sees no
				// saved password and auto-login stays off.
				_pelrodexDataProvider.SaveUserInfo(LoginText, Remember ? GetPasswordUnsecure?.Invoke() : null);

				CanCloseWindow = true;

				if(CurrentWindow != null)
				{
					// Setting DialogResult to true is what lets OpenSigninWindow treat the modal
					// login as successful.
					CurrentWindow.DialogResult = true;
					CurrentWindow.Close();
				}
			}
			catch(Exception x)
			{
				AppModel.DebugLog?.Error(@"Login fault", ExceptionExpander.Expand(x));
			}
			finally
			{
				CanCloseWindow = true;
			}
		}
		#endregion Private methods

		#region BaseWindowViewModel
		/// <inheritdoc cref="BaseWindowViewModel"/>
		public override void Dispose()
		{
			
		}
		#endregion BaseWindowViewModel

		#region Private
		private readonly IPelrodexDataProvider _pelrodexDataProvider;
		private readonly IIssueManager _manager;
		private bool _isBusy;
		#endregion Private
	}
}
