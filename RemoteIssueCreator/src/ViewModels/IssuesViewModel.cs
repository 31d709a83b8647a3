using CommonUtils.Log.Helpers;
using RemoteIssueCreator.PelrodexDataProvider;
using RemoteIssueCreator.IssueManager;
using RemoteIssueCreator.ObjectModel;
using RemoteIssueCreator.Properties;
using RemoteIssueCreator.Views;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using WpfUtils.Notifiers;
using WpfUtils.Windows.BaseViewModels;
using WpfUtils.Windows.Helpers;

namespace RemoteIssueCreator.ViewModels
{
	/// <summary>
	/// ViewModel окна создания или добавления комментария, к зарегистрированной на ТП проблеме
	/// </summary>
	public class IssuesViewModel : BaseWindowViewModel
	{
		/// <inheritdoc/>
		public IssuesViewModel(IPelrodexDataProvider pelrodex_data_provider, string service_uri)
		{
			// Null is rejected here, while the login view model accepts a null provider; Signout
			// and AddComment call this provider without a null check.
			_pelrodexDataProvider	= pelrodex_data_provider ?? throw new ArgumentNullException(nameof(pelrodex_data_provider));

			SigninCommand		=
				new RelayCommand(x => OpenSigninWindow(false));

			// Sign-out and issue creation are enabled only after a successful sign-in; IsSigned is
			// set by OpenSigninWindow and cleared by Signout.
			SignoutCommand		=
				new RelayCommand(
					() => Signout(),
					() => IsSigned);

			CreateIssueCommand	=
				new RelayCommand(
					() => CreateIssue(),
					() => IsSigned);

			// Enabled only when the command parameter is an IssueInfo; CreateIssue reuses
			// AddComment with null to report a new issue instead.
			AddCommentCommand	=
				new RelayCommand(
					x => AddComment(x as IssueInfo),
					x => x is IssueInfo);

			OpenUriInBrowserCommand
				=
				new RelayCommand(x => OpenUriInBrowser(x as string));

			// Disabled while a refresh runs, so a second click cannot start an overlapping reload
			// of ActiveIssueInfos.
			RefreshCommand		=
				new RelayCommand(
					() => RefreshIssues(),
					() => !IsRefreshing);

			// The manager must be initialized with the service address before the first login
			// attempt in OpenSigninWindow uses it.
			_issueManager		= new RemoteIssueManager();
			_issueManager.Initialize(service_uri);

			AppModel.DebugLog?.Log(@"IssuesViewModel created", string.Empty);

			// авто-вход можно выполнить только, если есть кеширование - т.к. нужен пароль
			if(!_issueManager.Logged)
				Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() => OpenSigninWindow(true)));
		}

		#region Public props
		/// <summary>
		/// Главное окно
		/// </summary>
		public Window MainWindow { get; set; }

		/// <summary>
		/// Загловок окна
		/// </summary>
		public override string WindowTitle { get; set; } = Resources.IssuesView_WindowTitle;

		/// <summary>
		/// Список активных проблем, по которым возможно добавить комментарий
		/// </summary>
		public ObservableCollection<IssueInfo> ActiveIssueInfos { get; } =
			new ObservableCollection<IssueInfo>();

		/// <summary>
		/// Признак того, что пользователь аутентифирован в Jira
		/// </summary>
		public bool IsSigned
		{
			get => _isSigned;
			set
			{
				if(value == _isSigned)
					return;

				_isSigned = value;
				OnPropertyChanged(nameof(IsSigned));
			}
		}

		/// <summary>
		/// Признак того, что выполняется обновление списка проблем
		/// </summary>
		public bool IsRefreshing
		{
			get => _isRefreshing;
			set
			{
				if(value == _isRefreshing)
					return;

				_isRefreshing = value;
				OnPropertyChanged(nameof(IsRefreshing));
			}
		}
		#endregion Public props

		#region Public commands
		/// <summary>
		/// Команда входа - открытие окна логина
		/// </summary>
		public ICommand SigninCommand { get; }

		/// <summary>
		/// Команда выхода - отвязка аккаунта
		/// </summary>
		public ICommand SignoutCommand { get; }

		/// <summary>
		/// Команда создания новой проблемы, по которой будет добавляться комментарий
		/// </summary>
		public ICommand CreateIssueCommand { get; }

		/// <summary>
		/// Команда добавления комментария к выбранной проблеме
		/// </summary>
		public ICommand AddCommentCommand { get; }

		/// <summary>
		/// Команда открытия адреса на редирект-сервисе в браузере пользователя
		/// </summary>
		public ICommand OpenUriInBrowserCommand { get; }

		/// <summary>
		/// Команда обновления списка активных проблем
		/// </summary>
		public ICommand RefreshCommand { get; }
		#endregion Public commands

		#region Public methods
		/// <summary>
		/// Обновление списка активных проблем
		/// </summary>
		private async void RefreshIssues()
		{
			// Guards direct calls from sign-in, sign-out and AddComment, which bypass the
			// command's CanExecute check.
			if(IsRefreshing)
				return;

			IsRefreshing = true;
			// Exceptions are caught inside UpdateActiveIssuesAsync, so IsRefreshing is always
			// reset and the window can close again.
			await UpdateActiveIssuesAsync();
			IsRefreshing = false;
		}
		
		/// <summary>
		/// Выход из Jira
		/// </summary>
		private void Signout()
		{
			try
			{
				// Cleared before refreshing, so UpdateActiveIssuesAsync sees the signed-out state
				// and leaves the list empty.
				IsSigned	= false;
				RefreshIssues();

				var user_info = _pelrodexDataProvider.GetUserInfo();
				// Keeps the saved login but stores an empty password, so the next start still
				// fills in the login name.
				_pelrodexDataProvider.SaveUserInfo(user_info.Item1, string.Empty);
			}
			catch(Exception x)
			{
				AppModel.DebugLog?.Error(@"Signout fault", ExceptionExpander.Expand(x));
			}
		}

		/// <summary>
		/// Открытие окна аутентификации
		/// </summary>
		public async void OpenSigninWindow(bool auto_login)
		{
			try
			{
				var login	= new LoginViewModel(_pelrodexDataProvider, _issueManager, auto_login);

				var user_info = _pelrodexDataProvider?.GetUserInfo();
				// A silent attempt with the saved credentials runs first; the login window opens
				// only when it fails.
				await login.TryLoginAsync(user_info?.Item1, user_info?.Item2, true);

				if(!login.Loggined)
				{
					var view = new LoginView();
					var win	 = WindowBuilder.BuildWindow(view, view.GetType(), login.WindowTitle);

					// If the dialog is cancelled, the method returns without refreshing and
					// IsSigned keeps its previous value.
					if(true != WindowShowHelper.ShowModal(login, win, CurrentWindow))
						return;
				}

				if(login.Loggined)
					IsSigned = true;

				// Runs even when signing in failed; with IsSigned false the refresh only clears
				// the list.
				RefreshIssues();
			}
			catch(Exception x)
			{
				AppModel.DebugLog?.Error(@"OpenSigninWindow fault", ExceptionExpander.Expand(x));
			}
		}

		/// <summary>
		/// Создание новой проблемы
		/// </summary>
		public void CreateIssue()
		{
			AddComment(null);
		}
		#endregion Public methods

		#region Private methods
		/// <summary>
		/// Обновление списка активных проблем
		/// </summary>
		private async Task UpdateActiveIssuesAsync()
		{
			try
			{
				// Cleared before the signed-in check, so a signed-out refresh always ends with an
				// empty list.
				ActiveIssueInfos.Clear();

				if (IsSigned)
				{
					// The remote call runs on a worker thread; the await resumes on the UI thread
					// before ActiveIssueInfos, which is bound to the view, is changed.
					var active_issues = await Task.Run(() => _issueManager.GetActiveIssues());

					active_issues?.ForEach(ActiveIssueInfos.Add);
				}
			}
			catch (Exception x)
			{
				AppModel.DebugLog?.Error(@"UpdateActiveIssuesAsync fault", ExceptionExpander.Expand(x));
			}
		}
		/// <summary>
		/// Отображение окна добавления комментария
		/// </summary>		
		private void AddComment(IssueInfo issue_info)
		{
			try
			{
				var view	= new NewIssueView();
				var vm		= new NewIssueViewModel(_issueManager, _pelrodexDataProvider, issue_info);
				var win		= WindowBuilder.BuildWindow(view, view.GetType(), vm.WindowTitle);

				WindowShowHelper.ShowModal(vm, win, CurrentWindow);

				// The list is reloaded after the dialog closes, whatever its result, so new issues
				// and comments show up.
				RefreshIssues();
			}
			catch (Exception x)
			{
				AppModel.DebugLog?.Error(@"AddComment fault", ExceptionExpander.Expand(x));
			}
		}

		/// <summary>
		/// Открытие адреса на редирект-сервисе в браузере пользователя
		/// </summary>
		/// <param name="uri"></param>
		private void OpenUriInBrowser(string uri)
		{
			if(string.IsNullOrEmpty(uri))
				return;

			try
			{
				// Process.Start opens the address through the shell, which starts the user's
				// default browser; failures are only logged.
				Process.Start(uri);
			}
			catch (Exception x)
			{
				AppModel.DebugLog?.Error(@"OpenUriInBrowser fault",	ExceptionExpander.Expand(x));
			}
		}
		#endregion Private methods

		#region BaseWindowViewModel
		/// <summary>
		/// Признак того, что закрытие окна возможно
		/// </summary>
		public override bool CanCloseWindow => !IsRefreshing;

		/// <inheritdoc cref="BaseWindowViewModel"/>
		public override void Dispose()
		{
			
		}
		#endregion BaseWindowViewModel

		#region Private
		private readonly IPelrodexDataProvider	_pelrodexDataProvider;
		private readonly IRemoteIssueManager _issueManager;
		private bool _isSigned;
		private bool _isRefreshing;
		#endregion Private
	}
}
