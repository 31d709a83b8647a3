/*
 * View model behind the MediaTime editor. It reads the MediaTime held in the wrapped IPeProperty's
 * RealProperty and exposes it as the whole value, the sample position, and the sampling period's
 * numerator and denominator. Each part setter copies the current value, changes one field and
 * assigns the copy back through the MediaTime setter. Only that setter writes RealProperty and
 * raises notifications for all four values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Contracts.Settings;
using TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.EditorViewModel;
using Infrastructure.Prism;
using TORBEVIA.Core;
using TORBEVIA.Media;

namespace TORBEVIA.Components.SettingsEditorControl.ViewModels
{
	public class MediaTimeViewModel : NotificationObjectEx
	{
		#region Internal
		private const string _mediaTimeProp = "MediaTime";
		private const string _samplesProp = "Samples";
		private const string _numProp = "Num";
		private const string _denProp = "Den";

		public MediaTimeViewModel(IPeProperty propEdit)
		{
			if (propEdit == null)
			{
				throw new ArgumentNullException();
			}

			EditorPropertyItem = propEdit;
		}

		public IPeProperty EditorPropertyItem { get; private set; }

		private Dictionary<MediTimeEditorType, string> _editorsSet;
		public Dictionary<MediTimeEditorType, string> EditorsSet
		{
			get
			{
				if (_editorsSet == null)
				{
					// Built on first access, mapping every MediTimeEditorType value to its name.
					_editorsSet = Enum.GetValues(typeof (MediTimeEditorType)).Cast<MediTimeEditorType>().ToDictionary(o => o, o => o.ToString());
				}

				return _editorsSet;
			}
		}

		private MediTimeEditorType _selectedEditor = MediTimeEditorType.Time;
		public MediTimeEditorType SelectedEditor
		{
			get { return _selectedEditor; }
			set
			{
				SetProperty(ref _selectedEditor, value);
			}
		}

		#endregion

		#region проперти

		public MediaTime MediaTime
		{
			get { return (MediaTime)EditorPropertyItem.RealProperty; }
			set
			{
				// Equal values return early, so no write and no notifications happen.
				if (MediaTime == value) return;
				EditorPropertyItem.RealProperty = value;
				RaisePropertyChanged(_mediaTimeProp, _samplesProp, _numProp, _denProp);
			}
		}

		public long Samples
		{
			get { return MediaTime.SamplePosition; }
			set
			{
				// MediaTime is a struct, so this is a copy, and the change only takes effect once
				// it is assigned back below.
				var val = MediaTime;
				if (val.SamplePosition == value)
					return;
				val.SamplePosition = value;
				MediaTime = val;
			}
		}

		private Fractional SamplingPeriod
		{
			get { return MediaTime.SamplingPeriod; }
			set
			{
				var val = MediaTime;
				if (val.SamplingPeriod == value)
					return;
				val.SamplingPeriod = value;
				MediaTime = val;
			}
		}

		public uint Num
		{
			get { return SamplingPeriod.Num; }
			set
			{
				var sP = SamplingPeriod;
				if (sP.Num == value)
					return;
				// Example: with a period of 1/25, setting Num to 2 stores 2/25 and leaves Den
				// unchanged.
				SamplingPeriod = new Fractional(value, sP.Den);
			}
		}

		public uint Den
		{
			get { return SamplingPeriod.Den; }
			set
			{
				var sP = SamplingPeriod;
				if (sP.Den == value)
					return;
				// Example: with a period of 1/25, setting Den to 30 stores 1/30.
				SamplingPeriod = new Fractional(sP.Num, value);
			}
		}
		#endregion
	}
}
