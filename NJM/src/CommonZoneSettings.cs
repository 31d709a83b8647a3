/*
 * Stores one zone's position and size as four floats, saved through the private fields and
 * reported through PropertyChanged on every set. The setters do not check ranges. The defaults
 * that AdvancedButtonFields.InitZones creates use fractions between 0 and 1, such as an icon zone
 * of 0.5 by 0.5 at 0.25, 0.25.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NJM
{
	/// <summary>
	/// Serialized under the contract name IZoneSettings, which saved data must match for zones to
	/// load.
	/// </summary>
	[DataContract(Namespace = "solrovan.ru/factorylib", Name="IZoneSettings")]
	public class CommonZoneSettings : INotifyPropertyChanged
	{
        #region Общие настройки для зон
        [DataMember]private float _locationX;

        [DataMember]private float _locationY;

        [DataMember]private float _widthRelative;

        [DataMember]private float _heightRelative;


        public float LocationX
		{
			get
			{
				return _locationX;
			}
			set
			{
                _locationX = value;
                OnPropertyChanged("LocationX");
			}
		}

		public float LocationY
		{
			get
			{
				return _locationY;
			}
			set
			{
                _locationY = value;
				OnPropertyChanged("LocationY");
			}
		}

		public float WidthRelative
		{
			get
			{
				return _widthRelative;
			}
			set
			{
                _widthRelative = value;
				OnPropertyChanged("WidthRelative");
			}
		}

		public float HeightRelative
		{
			get
			{
				return _heightRelative;
			}
			set
			{
                _heightRelative = value;
				OnPropertyChanged("HeightRelative");
			}
		}

		#endregion


		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
