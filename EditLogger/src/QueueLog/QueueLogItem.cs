/*
 * Holds one queued edit: the old and current object, the operation info, the target file and the
 * time it was queued. It turns the edit into the text block that is appended to the edit log.
 */
using System;
using System.Text;
using Contracts;
using NetObjectsComparer.Differences;
using DifferenceObject = NetObjectsComparer.Differences.DifferenceObject;

namespace EditLogger.QueueLog
{
	class QueueLogItem
	{
		private object _oldObject;
		private object _currentObject;
		private IEditOperationInfo _operationInfo;
		private DateTime _addingTime;
		private string _fileName;

		public object OldObject
		{
			get { return this._oldObject; }
		}

		public object CurrentObject
		{
			get { return this._currentObject; }
		}

		public IEditOperationInfo OperationInfo
		{
			get { return this._operationInfo; }
		}

		public DateTime AddingTime
		{
			get { return this._addingTime; }
		}

		public string FileName
		{
			get { return this._fileName; }
		}

		public QueueLogItem(object oldObj, object curObj, IEditOperationInfo operationInfo, string fileName)
		{
			this._oldObject = oldObj;
			this._currentObject = curObj;
			this._operationInfo = operationInfo;
			// Local queue time, which BuildLogString does not write out.
			this._addingTime = DateTime.Now;
			this._fileName = fileName;
		}

		/// <summary>
		/// The text starts with a blank line. With operation info present, it adds a separator
		/// line, the operator fields, the optional header and the object differences. It returns
		/// null when the comparison finds no difference, which makes ProcessItem skip the item.
		/// Without operation info, only the blank line is returned.
		/// </summary>
		public string BuildLogString(string header_additions = null)
		{
			StringBuilder sb = StringBuilderCache.Acquire();
			sb.AppendLine();

			if (this.OperationInfo != null)
			{
				sb.AppendLine("**************************************************");
				sb.AppendFormat("Title: {0}\n", this.OperationInfo.Title);
				sb.AppendFormat("Reason: {0}\n", this.OperationInfo.Reason);
				sb.AppendFormat("ComputerName: {0}\n", this.OperationInfo.ComputerName);
				sb.AppendFormat("WindowsUserName: {0}\n", this.OperationInfo.WindowsUserName);
				sb.AppendFormat("SolrovanUserName: {0}\n", this.OperationInfo.SolrovanUserName);
				sb.AppendFormat("EventTime: {0:" + EditLoggerImplementation.DateTimeFormat + "}\n", this.OperationInfo.EventTime);

				if (!string.IsNullOrEmpty(header_additions))
				{
					sb.AppendLine(header_additions);
				}

				sb.Append("\n");
				
				// The comparison runs when the worker processes the item, not when WriteLog is
				// called, so the objects are read at that later point.
				DifferenceObject diffObject = new DifferenceObject();
				diffObject.CompareObjects(this.OldObject, this.CurrentObject, false);

				string difference = diffObject.ToString();

				if (string.IsNullOrEmpty(difference))
				{
					return null;
				}
				
				sb.Append(difference);
			}
			
			return StringBuilderCache.GetStringAndRelease(sb);
		}
	}
}
