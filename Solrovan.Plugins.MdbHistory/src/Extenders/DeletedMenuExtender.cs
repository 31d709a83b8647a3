/*
 * Adds one entry to the host's deleted-items context menu that opens a modal history dialog for an
 * item whose target converts to a nonzero integer key. The extender hands out a new
 * DeletesItemsHistoryAction on each request, and the action checks the key in CanDo. In Do, the
 * action opens its own SqlConnection from the engine's ADO.NET connection string and lends it to
 * MdbHistoryForm for the insert and delete lookups. It then shows the form and closes the
 * connection in a finally block.
 */
using Solrovan.Actions;
using Solrovan.Sys;
using Solrovan.Unisex;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Solrovan.Plugins.Extenders
{
	[DependsFrom(typeof(MdbHistoryViewer))]
	[Extender("Mdb.DeletedItemsContextMenu")]
	public class DeletedMenuExtender : IBasePlugin, IActionExtender
	{
		IPluginSite PluginSite;

		#region IBasePlugin interface implementation.

		public void SetSite(IPluginSite site)
		{
			this.PluginSite = site;
		}

		public void Shutdown()
		{
			this.PluginSite = null;
		}

		#endregion
		#region IActionExtender interface implementation.
		/// <summary>
		/// The argument is not inspected; every call returns a new one-item list, so whether the
		/// action applies is decided later by its CanDo.
		/// </summary>
		public IEnumerable<IAction> GetActionsFor(object any_object)
		{
			List<IAction> Items = new List<IAction>();
			Items.Add(new DeletesItemsHistoryAction());
			return Items;
		}
		#endregion
	}


	/// <summary>
	/// Action description.
	/// </summary>
	internal class ActDescr : IActionDescription
	{
		/// <summary>
		/// Action unique identifier.
		/// </summary>
		public virtual string UID
		{
			get
			{
				return this._UID;
			}

			set
			{
				// The identifier is fixed by the constructor; any set through the interface throws
				// instead of replacing it.
				throw new FentetorAssException("Do not set UID for Action");
			}
		}

		public virtual string Title
		{
			get
			{
				return this._Title;
			}
		}

		public virtual string Description
		{
			get
			{
				return this._LongText;
			}
		}

		private string _UID = "";
		private string _Title = "";
		private string _LongText = "";

		public ActDescr(string uid, string title, string long_text = "")
		{
			this._UID = uid;
			this._Title = title;
			this._LongText = long_text;
		}
	}

	/// <summary>
	/// Displays insert and delete history for selected item.
	/// </summary>
	internal class DeletesItemsHistoryAction : IAction
	{
		private ActDescr Desc;
		/// <summary>
		/// Held only between DbConnection and DbDisconnection; it is lent to the form for the two
		/// loads and closed afterwards.
		/// </summary>
		private SqlConnection connection;

		public DeletesItemsHistoryAction()
		{
			this.Desc = new ActDescr("DeletesItemsHistory", Properties.Resource.ActionHistory, Properties.Resource.ActionDescription);
		}

		public bool CanDo(object target, object arguments)
		{
			// A null target, one that fails conversion and zero all map to key 0, which disables
			// the action; a target of "42" enables it with key 42.
			int key = this.ToInt(target, 0);
			if (key == 0)
			{
				return false;
			}

			return true;
		}

		private bool DbConnection(string ConnectionString)
		{
			// A connection left from an earlier call is closed and dropped before the field is
			// replaced.
			this.DbDisconnection();

			connection = new SqlConnection(ConnectionString);

			try
			{
				connection.Open();
				return (connection.State == System.Data.ConnectionState.Open);
			}
			catch (Exception ex)
			{
				// The exception is logged and false makes Do return before loading anything; the
				// unopened connection stays in the field until Do's finally runs DbDisconnection.
				DebugLog.DoDbgLog("MAIN", "Mdb.DeletedItemsContextMenu", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
				return false;
			}
		}

		private void DbDisconnection()
		{
			try
			{
				if ((connection != null) && (connection.State == System.Data.ConnectionState.Open))
				{
					connection.Close();
				}
			}
			catch (Exception ex)
			{
				DebugLog.DoDbgLog("MAIN", "Mdb.DeletedItemsContextMenu", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
			}
			finally
			{
				// Cleared even when Close throws, so the next DbConnection starts from null.
				connection = null;
			}
		}

		public void Do(object target, object arguments)
		{
			int key = this.ToInt(target, 0);
			if (key == 0)
			{
				return;
			}

			try
			{
				MdbHistoryForm HistoryForm = new MdbHistoryForm();
				var dbConnectionString = MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET);
				if (!this.DbConnection(dbConnectionString))
				{
					return;
				}

				// Inserted history is loaded first, so its row lands above the deletion row; a
				// lookup that finds nothing adds no row.
				HistoryForm.LoadHistoryByInsertedPH(key, connection);
				HistoryForm.LoadHistoryByDeletedPH(key, connection);
				HistoryForm.ShowDialog();
			}
			catch (Exception ex)
			{
				DebugLog.DoDbgLog("MAIN", "Mdb.DeletedItemsContextMenu", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
			}
			finally
			{
				this.DbDisconnection();
			}
		}

		public IActionDescription Info
		{
			get
			{
				return this.Desc;
			}
		}

		private int ToInt(object o, int def = 0)
		{
			if (o == null)
			{
				return def;
			}

			int r = def;
			try
			{
				// Convert.ToInt32 parses strings and rounds fractional numbers, so 3.7 gives 4;
				// any exception, such as a format or overflow error, leaves r at def, so "abc"
				// gives def.
				r = System.Convert.ToInt32(o);
			}
			catch (Exception)
			{
			}

			return r;
		}
	}
}
