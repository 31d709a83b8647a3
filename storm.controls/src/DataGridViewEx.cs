/*
 * Extends the grid with a filter model, sort memory and row-selection helpers on top of a
 * BindingSource data source. Filter values are kept per column property in filters, and columns
 * that should match empty cells are kept in blanks. Every change goes through UpdateFilters, which
 * rebuilds the whole BindingSource.Filter expression from both sets. The current record is tracked
 * from the BindingSource's PositionChanged event into key, and OnSorted uses it to move the
 * position back to that record after a sort. OnSorted also stores the sort so RestoreSortOrder can
 * reapply it. Filter values can be saved and reloaded as bytes, with FilterBinder limiting which
 * types the reload may create.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Reflection;
using Wintellect.PowerCollections;
using System.IO;

namespace storm.controls
{
	/// <summary>
	/// Summary description for DataGridViewEx.
	/// </summary>
	public class DataGridViewEx : DataGridView
	{
		/// <summary>
		/// The last current record of the bound BindingSource, set by
		/// DataGridViewEx_PositionChanged and read by OnSorted; a DataRowView is stored as its
		/// DataRow, and the field is null when there is no current position.
		/// </summary>
		private object key;

        /// <summary>
        /// Filter values per column property; UpdateFilters ORs the values of one property and ANDs
        /// the properties together.
        /// </summary>
        private MultiDictionary<string, object> filters = new MultiDictionary<string, object>(false);
        /// <summary>
        /// Properties whose filter also accepts empty cells; a property may be here with or without
        /// entries in filters.
        /// </summary>
        private Set<string> blanks = new Set<string>();

        private DataGridViewColumnSelector headerContextMenu = new DataGridViewColumnSelector();

		public DataGridViewEx()
		{
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer, true);

            UpdateStyles();

		    this.DefaultSortedColumn = String.Empty;
		    this.DefaultSortedOrder = SortOrder.None;
		}

		public bool FilterSet
		{
            get { return (filters.Count != 0 || blanks.Count != 0); }
		}

        public string DefaultSortedColumn { get; set; }

        public SortOrder DefaultSortedOrder { get; set; }

        protected override void OnSorted(EventArgs e)
        {
            base.OnSorted(e);

            // Sort memory and position restore apply only to a BindingSource data source; any
            // other source just gets the base sort.
            BindingSource bs = this.DataSource as BindingSource;
            if (bs == null) return;
          
            // 將 自動排序ddl資訊儲存
            this.DefaultSortedColumn = this.SortedColumn.Name;
            this.DefaultSortedOrder = this.SortOrder; 
            
            // 此function設計為若是有自動排序，游標會自動移動要排序的那筆資料
            int position = 0;
            bool same;

            // Walks the sorted list, counting positions, so the record that was current before the
            // sort becomes current again.
            foreach (object row in bs.List)
            {
                if (row is DataRowView && key is DataRow)
                {//判定column是否相同，相同則表示可以指定row，ex:pick要移動至選定的move，會記錄該筆在move的dt是那一筆
                    same = true;
                    DataRowView drv = row as DataRowView;
                    DataRow dr = key as DataRow;
                    // A deleted key row is not compared against the list.
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    // Rows are matched by comparing every column value of the stored DataRow, not
                    // by reference, so any row with the same values counts as the same record, and
                    // the first one in sorted order wins.
                    for (int i = 0; i < drv.Row.ItemArray.Length; i++)
                    {
                        if (!drv.Row[i].Equals(dr[i]))
                        {
                            same = false;
                            break;
                        }
                    }
                    
                    if (same)
                    {
                        bs.Position = position;
                        return;
                    }
                }
                //若是不為DataRowView 直接指向那一筆
                if (row.Equals(key) || row == key)
                {
                    bs.Position = position;
                    return;
                }

                position++;
            }
        }


        protected override void OnDataSourceChanged(EventArgs e)
		{
			base.OnDataSourceChanged (e);
			BindingSource bs = this.DataSource as BindingSource;
			if( bs != null)
			{
				// Subscribed each time a BindingSource is assigned, so key follows its current
				// record.
				bs.PositionChanged += new EventHandler(DataGridViewEx_PositionChanged);
			}
		}

		private void DataGridViewEx_PositionChanged(object sender, EventArgs e)
		{
			BindingSource bs = (BindingSource)sender;
			// Position is -1 when the list has no current item, and key is then cleared.
			if( bs.Position >= 0)
			{
				key = bs.Current;
				if( key is DataRowView)
				{
					// Storing the DataRow lets OnSorted compare its column values with each
					// DataRowView's Row.
					key = ((DataRowView)key).Row;
				}
			}
			else
			{
				key = null;
			}
		}

		internal bool HasFilters(string property)
		{
			return (filters.ContainsKey(property) || blanks.Contains(property));
		}

		internal bool HasFilter(string property, object value)
		{
			// A null value asks about the blank match. Otherwise this relies on the
			// MultiDictionary indexer giving an empty collection for a property with no values, as
			// UpdateFilters also does.
			if (value == null)
				return blanks.Contains(property);
			else
                return filters[property].Contains(value);
		}

        /// <summary>
        /// Adds a value alongside any existing ones for the property, so the filter widens: adding
        /// "A" and then "B" for Status shows rows matching either.
        /// </summary>
        internal void AddFilter(string property, object value)
        {
            if (value == null)
                blanks.Add(property);
            else
                filters.Add(property, value);

            UpdateFilters();
        }

        /// <summary>
        /// Replaces every value and the blank match of the property with the single given value
        /// before reapplying.
        /// </summary>
        internal void SetFilter(string property, object value)
        {
            filters.Remove(property);
            blanks.Remove(property);

            if (value == null)
                blanks.Add(property);
            else
                filters.Add(property, value);

            UpdateFilters();
        }

        /// <summary>
        /// Removes one value, or the blank match when value is null, and leaves the property's
        /// other values in place.
        /// </summary>
        internal void RemoveFilter(string property, object value)
		{
			if (value == null)
				blanks.Remove(property);
			else
				filters.Remove(property, value);

			UpdateFilters();
		}

		internal void RemoveFilters(string property)
		{
			filters.Remove(property);
			blanks.Remove(property);

			UpdateFilters();
		}

		internal void UpdateFilters()
		{
			// Requires DataSource to be a BindingSource; the cast fails for any other source.
			BindingSource bs = (BindingSource)this.DataSource;

			if (filters.Count == 0 && blanks.Count == 0)
			{//若是無filter條件 直接清空filter
				// Both the expression and RemoveFilter are cleared so the list shows every row
				// again.
				bs.Filter = null;
				bs.RemoveFilter();
				return;
			}

			List<string> items = new List<string>();

			// Takes the union of properties with values and properties with blank matches, so each
			// property gets one group.
			Set<string> properties = new Set<string>(this.filters.Keys);
			properties.AddMany(this.blanks);

			foreach (string property in properties)
			{
				List<string> values = new List<string>();

                // This key is the loop's filter value and hides the key field inside the loop.
                foreach (object key in filters[property])
                {
                    string value = "";

                    // DateTime is checked before IFormattable, which it also implements, so a date
                    // matches the one-second window from d up to, but not including, d plus one
                    // second.
                    if (key is DateTime)
                    {
                        DateTime d = (DateTime)key;
                        value = string.Format("{0} >= #{1}# AND {0} < #{2}#",
                            property,
                            d.ToString(DateTimeFormatInfo.InvariantInfo),
                            d.AddSeconds(1).ToString(DateTimeFormatInfo.InvariantInfo));
                    }
                    else if (key is string)
                    {
                        // '*' becomes the LIKE wildcard '%' and single quotes are doubled.
                        // "userName" also matches anywhere in the text, so "ab*" gives "userName
                        // like '%ab%%'", while other properties give "Col like 'ab%'".
                        switch (property)
                        {
                            case "userName": //list those column using LIKE %userName% 
                                value = string.Format("{0} like '%{1}%'",
                                    property,
                                    ((string)key).Replace('*', '%').Replace("'", "''"));
                                 break;
                            default:
                                value = string.Format("{0} like '{1}'",
                                    property,
                                    ((string)key).Replace('*', '%').Replace("'", "''"));
                                break;
                        }
                       
                    }
                    else if (key is IFormattable)
                    {
                        IFormattable d = (IFormattable)key;
                        // Numbers use the invariant "g" format, so 1.5 is written as "Amount=1.5"
                        // whatever the UI culture is.
                        value = string.Format("{0}={1}", property, d.ToString("g", NumberFormatInfo.InvariantInfo));
                    }
                    else if (key is DateFilter)
                    {
                        DateFilter df = (DateFilter)key;
                        // Both ends of a DateFilter are inclusive, as are both ends of a
                        // RangeFilter below.
                        value = string.Format("{0} >= #{1}# AND {0} <= #{2}#", property,
                            df.beginDate.ToString(DateTimeFormatInfo.InvariantInfo),
                            df.endDate.ToString(DateTimeFormatInfo.InvariantInfo));
                    }
                    else if (key is RangeFilter)
                    {
                        RangeFilter rf = (RangeFilter)key;
                        value = string.Format("{0} >= {1} AND {0} <= {2}", property,
                            rf.beginGap.ToString(), rf.endGap.ToString());
                    }
                    else if(key is ExternalStatusFilter)
                    {
                        ExternalStatusFilter esf = (ExternalStatusFilter)key;
                        // The ExternalStatusFilter builds its own complete expression, with no
                        // property name put in front; an empty result adds nothing for this value.
                        value = esf.GetSplitFilter(SplitType.OR);

                        if (String.IsNullOrEmpty(value))
                            continue;
                    }
                    else
                        value = string.Format("{0}={1}", property, key.ToString());
                    
                    values.Add(value);
                }
				
				// The blank match converts the column to text, so NULL and empty values both
				// count, whatever the column type.
				if (blanks.Contains(property))
				{
					values.Add(string.Format("LEN(ISNULL(CONVERT([{0}],'System.String'),''))=0", property));
				}

                // Values "A" and "B" for Status plus a blank match on Owner give "(Status like 'A'
                // or Status like 'B') and (LEN(ISNULL(CONVERT([Owner],'System.String'),''))=0)".
                string val = String.Join(" or ", values.ToArray());
				
				items.Add("(" + val + ")");
			}

            try
            {
                bs.Filter = String.Join(" and ", items.ToArray());
            }
            catch (Exception)
            {
                // An expression the BindingSource rejects, such as one naming a missing column,
                // clears the filter instead, so every row is shown.
                bs.Filter = null;
            }
			
		}

		public int GetFirstSelectedRowIndex()
		{
			// Returns the index of the first entry in SelectedRows, or -1 when nothing is
			// selected.
			if (this.SelectedRows.Count > 0)
				return this.SelectedRows[0].Index;
			return -1;
		}

		public void SelectRow(int rowIndex)
		{
			if (rowIndex >= 0 && rowIndex < this.RowCount)
			{
				Rows[rowIndex].Selected = true;
                // The current cell is set to the row's first visible cell, because a hidden cell
                // cannot become current; when the row has no visible cell, null is set.
                this.CurrentCell = GetFirstVisibleCell(this.Rows[rowIndex]);
			}
			else
			{
				// Out-of-range indexes, including -1 from a hit test outside the rows, clear the
				// current cell.
				this.CurrentCell = null;
			}
		}

        private DataGridViewCell GetFirstVisibleCell(DataGridViewRow row)
        {
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cell.Visible)
                    return cell;
            }

            return null;
        }

        /// <summary>
        /// These public entry points forward to the internal filter methods, which reapply the
        /// filter on each call.
        /// </summary>
        public void AddExternalFilter(string property, object value)
		{
			AddFilter(property, value);
		}

        public void RemoveExternalFilter(string property, object value)
        {
            RemoveFilter(property, value);
        }

        public void UpdateExternalFilters(string property, object value)
        {
            if (!HasFilters(property))
                AddFilter(property, value);
            else
            {//若是已經存在 直接把值改掉
                // Null drops the property's values and turns on its blank match. A non-null value
                // replaces the values with just that one but keeps any existing blank match.
                if (value == null)
                {
                    filters.Remove(property);
                    blanks.Add(property);
                }
                else
                    filters[property] = new object[] { value };
                UpdateFilters();
            }
        }

		public bool HasExternalFilters(string property)
		{
			return HasFilters(property);
		}

        public ICollection<object> GetFilterValue(string property)
        {
            // Returns null when the property has only a blank match or no filter at all.
            if (!filters.ContainsKey(property))
                return null;
            else
                return filters[property];
        }

		protected override void OnMouseDown(MouseEventArgs e)
		{
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A right click first selects only the row under the pointer, so later handling
                // acts on that row; on headers the hit row index is -1 and the current cell is
                // cleared.
                System.Windows.Forms.DataGridView.HitTestInfo hitInfo = this.HitTest(e.X, e.Y);
                ClearSelection();
                SelectRow(hitInfo.RowIndex);
            }
            base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				DataGridView.HitTestInfo info = HitTest( e.X, e.Y);
				// Right clicks on a column header or on the top-left corner open the column
				// selector and skip the base handling.
				if( info.Type == 
					DataGridViewHitTestType.ColumnHeader ||
					info.Type == DataGridViewHitTestType.TopLeftHeader)
				{
                    this.headerContextMenu.Show(this, e.X, e.Y);
                }
				else
					base.OnMouseUp(e);
			}
			else
				base.OnMouseUp (e);
		}

		public byte[] GetBinaryFromFilter()
		{
			byte[] binary = null;

			// Only filters is saved, and blank matches are left out; null is returned when there
			// are no values.
			if (filters.Count == 0)
				return binary;

			using (MemoryStream stream = new MemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, filters);
				binary = stream.ToArray();
			}

			return binary;
		}

		public void SetFilterFromBinary(byte[] data)
		{
			if (data == null)
				return;
			using (MemoryStream stream = new MemoryStream(data))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				// The binder limits which types the stream may create; a refused type throws
				// inside Deserialize and ends in the catch below.
				formatter.Binder = new FilterBinder();
				try
				{
					// Replaces only the value filters, keeping blanks, and then reapplies them; if
					// anything fails, the previous filters stay.
					this.filters = (MultiDictionary<string,object>)formatter.Deserialize(stream);
					UpdateFilters();
				}
				// The structure of filters has been changed in 2006/10/19
				// BinaryFormatter.Deserialize will throw a SerializationException if structure does not match.
				catch (Exception)
				{
					// Just ignore this exceiption
				}
			}
		}

        /// <summary>
        /// 恢复上次的排序
        /// </summary>
        public void RestoreSortOrder()
        {
            // Reapplies the column and order saved by OnSorted; the saved column name must still
            // exist in Columns.
            if (this.DefaultSortedOrder == SortOrder.None || string.IsNullOrEmpty(this.DefaultSortedColumn))
                return;
            this.Sort(this.Columns[this.DefaultSortedColumn], this.DefaultSortedOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
        }

        /// <summary>
        /// Resolves each type named in the filter stream and refuses any type that IsAllowed
        /// rejects.
        /// </summary>
        private sealed class FilterBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false an unresolvable name yields null, and it is refused the
                // same way as a type that is not allowed.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Type not allowed in filter data: " + typeName);
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                // An array is judged by its element type, and a generic type also by each of its
                // type arguments, so List<T> passes only if T passes.
                while (type.IsArray)
                    type = type.GetElementType();

                if (type.IsGenericType)
                {
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                            return false;
                    }
                }

                Assembly assembly = type.Assembly;
                // Types from the control's, PowerCollections' and the filter classes' assemblies
                // are accepted once their type arguments pass.
                if (assembly == typeof(DataGridViewEx).Assembly ||
                    assembly == typeof(MultiDictionary<string, object>).Assembly ||
                    assembly == typeof(DateFilter).Assembly ||
                    assembly == typeof(RangeFilter).Assembly ||
                    assembly == typeof(ExternalStatusFilter).Assembly)
                    return true;

                // Beyond those assemblies, only core library types that are not delegates can
                // pass.
                if (assembly != typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(type))
                    return false;

                // In System, only primitives, enums, object, string and the listed value types
                // pass; Guid passes, for example, but Type does not.
                if (type.Namespace == "System")
                    return type.IsPrimitive || type.IsEnum || type == typeof(object) || type == typeof(string) ||
                           type == typeof(DateTime) || type == typeof(decimal) || type == typeof(TimeSpan) || type == typeof(Guid);

                // Any other core type is accepted only from System.Collections.Generic, such as
                // List<string>.
                return type.Namespace == "System.Collections.Generic";
            }
        }
	}
}
