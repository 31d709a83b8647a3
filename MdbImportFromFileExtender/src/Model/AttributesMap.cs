/*
 * Binds one importable media property to a column index of the parsed file and raises change
 * notifications so that bound views update. Its mapped property and column index are written to
 * preset JSON.
 */
using System.Collections.Generic;
using Solrovan;
using MdbImportFromFileExtender;
using MdbImportFromFileExtender.ViewModels;
using Newtonsoft.Json;

namespace MdbImportFromFileExtender.Model
{
	public class AttributesMap : ViewModelBase
	{
		#region Members

		MediaElemProperty _mElemProperty;
		ImportViewModel _importVm;
		private int _indexOfColumn;

		#endregion

		#region properties

		public int IndexOfColumn
		{
			get { return _indexOfColumn; }
			set
			{
				_indexOfColumn = value;
				OnPropertyChanged("IndexOfColumn");
			}
		}

		public MediaElemProperty MElemProperty
		{
			get { return _mElemProperty; }
			set
			{
				_mElemProperty = value;
				OnPropertyChanged("MElemProperty");
			}
		}

		/// <summary>
		/// This property is not saved. Maps built by the parameterless constructor, as Json.NET
		/// does when loading a preset, have no view model and return null here.
		/// </summary>
		[JsonIgnore]
		public List<MediaElemProperty> AllMediaElemProperies
		{
			get
			{
				if (_importVm != null)
					return _importVm.AllMediaProperties;
				return null;
			}
		}

		#endregion

		public AttributesMap()
		{
			
		}

		public AttributesMap(ImportViewModel importVm, MediaElemProperty _elem)
		{
			_importVm = importVm;
			MElemProperty = _elem;
		}
	}
}
