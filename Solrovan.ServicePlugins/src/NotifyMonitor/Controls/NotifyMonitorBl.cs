/*
 * Keeps a bounded, filtered log of incoming events as rows of a DataTable, which a BindingSource
 * exposes for binding. AddNotify filters each event by the sender, receiver and type substrings
 * set through SetCondition. Each event that passes gets a short id, is stored under that id, and
 * becomes a row of five fixed columns plus one string per configured value column. The oldest rows
 * past MaxCount are then trimmed. RefreshValueColumns reshapes the extra columns to match
 * ValueColumns and fills new ones from the stored events. One lock guards both the table and the
 * id-to-event dictionary, which must hold the same ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Solrovan.Events;

namespace Solrovan.ServicePlugins.NotifyMonitor.Controls
{
    class NotifyMonitorBl
    {
        public BindingSource MainSource { get; private set; }
        public DataTable MainTable;
        public List<ValueColumnSettings> ValueColumns { get; set; }
        /// <summary>
        /// Maps each row's Id to the event it came from, so value columns added later can be filled
        /// for rows already shown; every row's Id must be a key here.
        /// </summary>
        private Dictionary<string, NotifyElement> NotifyList = new Dictionary<string, NotifyElement>();

        /// <summary>
        /// Taken by AddNotify, Clear and RefreshValueColumns so the table and the dictionary always
        /// change together.
        /// </summary>
        private object Locker = new object();

        public string From { get; private set; }
        public string To { get; private set; }
        public string Type { get; private set; }
        /// <summary>
        /// Row limit applied by RemoveOldLog after each batch; with 0 every added row is trimmed
        /// again.
        /// </summary>
        public int MaxCount { get; set; }

        public NotifyMonitorBl()
        {
            MainTable = CreateDT();
            MainSource = new BindingSource();
            MainSource.DataSource = MainTable;
            ValueColumns = new List<ValueColumnSettings>();
            From = "";
            To = "";
            Type = "";
        }

        private DataTable CreateDT()
        {
            DataTable tempDT = new DataTable();
            DefaultColumns().ForEach(x => tempDT.Columns.Add(x, typeof(string)));
            return tempDT;
        }

        public void Clear()
        {
            lock(Locker)
            {
                NotifyList.Clear();
                MainTable.Rows.Clear();
            }
        }

        /// <summary>
        /// Only changes the filter used by later AddNotify calls; rows already in the table stay as
        /// they are.
        /// </summary>
        public void SetCondition(string from, string to, string type)
        {
            if (this.From != from || this.To != to || this.Type != type)
            {
                this.From = from;
                this.To = to;
                this.Type = type;
            }
        }

        public void AddNotify(List<NotifyElement> notifyList)
        {
            lock(Locker)
            {
                foreach (NotifyElement nEl in notifyList)
                {
                    if (CheckCondition(nEl.nEvent))
                    {
                        string id = MonitorCommon.ShortId();
                        // Dictionary.Add throws on a repeated id, which would end the rest of this
                        // batch.
                        NotifyList.Add(id, nEl);
                        // Column order must match the table: the five default columns first, then
                        // one value per value column in the table's order.
                        List<object> addElem = new List<object> { id, nEl.nTime, nEl.nEvent.Sender, nEl.nEvent.Receiver, nEl.nEvent.Type };
                        addElem.AddRange(GetRowValuesStrArr(nEl.nEvent));
                        MainTable.Rows.Add(addElem.ToArray());
                    }
                }
                RemoveOldLog();
            }
        }
        
        /// <summary>
        /// Rows are appended in arrival order and removed from the front, so row 0 is the oldest.
        /// For example, MaxCount 1000 with 1003 entries runs three passes, each reading the current
        /// first row's Id after the previous delete shifted the rows up.
        /// </summary>
        private void RemoveOldLog()
        {
            if (NotifyList.Count > MaxCount)
            {
                int RowCountToDelete = NotifyList.Count - MaxCount;
                for (int i = 0; i < RowCountToDelete; i++)
                {
                    string id = MainTable.Rows[0]["Id"].ToString();
                    NotifyList.Remove(id);
                    MainTable.Rows[0].Delete();
                }
            }
        }

        /// <summary>
        /// An empty filter matches everything; otherwise the event field must contain the filter
        /// text as an ordinal, case-sensitive substring, and all set filters must match. For
        /// example, From "Srv" accepts Sender "MainSrv1" but not "mainsrv1".
        /// </summary>
        private bool CheckCondition(IEvent evt)
        {
            if (!string.IsNullOrEmpty(From) && !evt.Sender.Contains(From)) return false;
            if (!string.IsNullOrEmpty(To) && !evt.Receiver.Contains(To)) return false;
            if (!string.IsNullOrEmpty(Type) && !evt.Type.Contains(Type)) return false;
            return true;
        }

        /// <summary>
        /// Returns an empty string for a null or empty path or a null value; the event is cast to
        /// IValueContainer, so it must implement it.
        /// </summary>
        private string GetValueStr (IEvent evt, string path)
        {
            string retVal = string.Empty;
            if (string.IsNullOrEmpty(path)) return retVal;
            object value = ((IValueContainer)evt).GetValue(path);
            if (value == null) return retVal;
            return value.ToString();
        }

        /// <summary>
        /// Walks the table's columns after the five defaults, in table order, and finds each
        /// column's setting by name. A column with no matching setting gets an empty string,
        /// because the null path returns early in GetValueStr.
        /// </summary>
        private List<object> GetRowValuesStrArr(IEvent evt)
        {            
            List<object> retval = new List<object>();
            for (int i = DefaultColumns().Count; i < MainTable.Columns.Count; i++)
                retval.Add(GetValueStr(evt, ValueColumns.Find(x => x.Name == MainTable.Columns[i].ColumnName)?.ValuePath));
            return retval;
        }


        /// <summary>
        /// Drops extra columns no longer listed, adds listed ones the table lacks, then fills only
        /// the new columns in existing rows from the events kept in NotifyList. Columns that remain
        /// keep their old values even if their ValuePath changed.
        /// </summary>
        public void RefreshValueColumns()
        {
            lock(Locker)
            {
                List<string> ExceptColumns = new List<string>();

                foreach(DataColumn col in MainTable.Columns)
                {
                    if(!NotifyMonitorBl.DefaultColumns().Contains(col.ColumnName) && !ValueColumns.Exists(x => x.Name == col.ColumnName))
                    {
                        ExceptColumns.Add(col.ColumnName);
                    }
                }

                ExceptColumns.ForEach(x => MainTable.Columns.Remove(x));

                List<string> newNames = new List<string>();
                ValueColumns.FindAll(x => !MainTable.Columns.Contains(x.Name)).ForEach(x => { MainTable.Columns.Add(x.Name, typeof(string)); newNames.Add(x.Name); });

                for (int i = 0; i < MainTable.Rows.Count; i++)
                {
                    string Id = MainTable.Rows[i]["Id"].ToString();
                    foreach (string name in newNames)
                    {
                        MainTable.Rows[i][name] = GetValueStr(NotifyList[Id].nEvent, ValueColumns.Find(x => x.Name == name).ValuePath);
                    }
                }
            }

            
        }

        /// <summary>
        /// Builds a new list on each call, so callers may change it without affecting the table
        /// layout.
        /// </summary>
        public static List<string> DefaultColumns()
        {
            var retval = new List<string> { "Id", "Time", "Sender", "Receiver", "Type" };
            return retval;
        }
    }
}
