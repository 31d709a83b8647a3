/*
 * Holds a page's background image, its stretch mode, a visual effect and a background gradient,
 * all saved as data members. Every property except the gradient raises PropertyChanged when set;
 * the gradient is a plain auto-property.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using CommonAttributes;
using CommonAttributes.PropertyEditor;

namespace NJM
{

	[DataContract(Namespace = "solrovan.ru/factorylib")]
	public class AdvancedPageFields : INotifyPropertyChanged
	{
		#region Страницы с расширенным ZONE-оформлением

		[DataMember] private string _backgroundImage;
		[DataMember] private Model.VisualEffects _currentEffect;
		[DataMember] private Model.PictStretch _backgroundStretch;

		[UndoRedoMember]
		public Model.PictStretch BackgroundStretch
		{
			get
			{
				return _backgroundStretch;
			}

			set
			{
				_backgroundStretch = value;
				OnPropertyChanged("BackgroundStretch");
			}
		}

		[UndoRedoMember]
		public string BackgroundImage
		{
			get
			{
				return _backgroundImage;
			}

			set
			{
				_backgroundImage = value;
				OnPropertyChanged("BackgroundImage");
			}
		}

		[UndoRedoMember]
		public Model.VisualEffects CurrentEffect
		{
			get
			{
				return _currentEffect;
			}

			set
			{
				_currentEffect = value;
				OnPropertyChanged("CurrentEffect");
			}
		}

		/// <summary>
		/// Typed as object, so whatever is stored must be of a type the data contract serializer
		/// can resolve when writing and reading.
		/// </summary>
		[DataMember]
		public object BackgroundGradient
		{
			get;
			set;
		}

		/// <summary>
		/// Deserialization skips this constructor, so a page read from data without the effect
		/// member has the enum's default value, which need not be Off.
		/// </summary>
		public AdvancedPageFields() : base()
		{
			CurrentEffect = Model.VisualEffects.Off;
        }
		
		/// <summary>
		/// Copies the three backing fields directly without raising PropertyChanged.
		/// BackgroundGradient is not copied and keeps this object's value.
		/// </summary>
		public void CopyFrom(AdvancedPageFields src)
		{
			_backgroundImage = src._backgroundImage;
			_currentEffect = src._currentEffect;
			_backgroundStretch = src._backgroundStretch;
		}

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
		#endregion
	}
}
