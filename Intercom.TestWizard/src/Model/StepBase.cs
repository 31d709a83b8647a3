namespace Intercom.TestWizard.Model
{
	using System.Text;

	using TORBEVIA.Core;
	using TORBEVIA.Media;

	using Infrastructure.Prism;

	using Intercom.ClientEmulator;
	using Intercom.TestWizard.ViewModels;

	public class StepBase : NotificationObjectEx
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="StepBase"/> class.
		/// </summary>
		/// <param name="title"></param>
		/// <param name="log"></param>
		/// <param name="step_info">Информация о сути шага.</param>
		/// <param name="device">The device.</param>
		/// <param name="media_system"></param>
		/// <param name="container"></param>
		public StepBase(
			string title,
			IDebugLog log,
				string step_info,
				IntercomDevice device,
			IMediaSystem media_system,
			IStepsContainer container)
		{
			// ParentWizard, and so Container, is null when the container is not a
			// StepsWizardViewModel.
			this.ParentWizard = container as StepsWizardViewModel;
			this.Title = title;
			this.LogStream = log.GetStream(GetType().Name);
			this._info = step_info;
			this._mediaSystem = media_system;
			// Every step construction re-initializes the shared ClientsCommunication instance with
			// this media system.
			ClientsCommunication.Instance.Initialize(media_system, null);
			this.Device = device;
		}

		#endregion

		#region Implementation
		public IntercomDevice Device { get; private set; }
		public IStepsContainer Container
		{
			get
			{
				return this.ParentWizard;
			}
		}

		/// <summary>
		/// Содержит ссылку для доступа к ViewModelNavigator.
		/// </summary>
		public StepsWizardViewModel ParentWizard { get; private set; }

		protected readonly IDebugLogStream LogStream;

		public bool IsComplete
		{
			get
			{
				// A skipped step counts as complete without calling CheckState.
				if (this.SkipTestFlag)
				{
					return true;
				}
				return CheckState();
			}
		}

		public string Info
		{
			get { return _info; }
		}

		private readonly string _info;

		public string Title { get; private set; }

		public ICurrentStep PreviousStep {
			get {
				return this._previousStep;
			}

			set {
				this.SetProperty(ref this._previousStep, value, () => PreviousStep);
			}
		}

		private ICurrentStep _previousStep;

		protected IMediaSystem _mediaSystem;

		/// <summary>
		/// Применяет текущее состояние сервера и клиентов агрегата к настройке видимости
		/// и состоянию кнопки навигации к следующей странице.
		/// </summary>
		public virtual bool CheckState(StringBuilder sb = null)
		{
			// The base step is never complete; derived steps override this.
			return false;
		}

		public virtual void CompleteStep()
		{
		}


		/// <summary>
		/// Raising IsComplete makes bindings re-read it after the skip flag changes.
		/// </summary>
		protected void OnReset()
		{
			this.SkipTestFlag = false;
			this.RaisePropertyChanged("IsComplete");
		}

		protected bool SkipTestFlag;
		/// <summary>
		/// Установить флаг, что можно закончить этот шаг.
		/// </summary>
		public void SkipStep()
		{	 
			this.SkipTestFlag = true;
			this.RaisePropertyChanged("IsComplete");
		}

		public virtual void Dispose() {}

		#endregion
	}
}
