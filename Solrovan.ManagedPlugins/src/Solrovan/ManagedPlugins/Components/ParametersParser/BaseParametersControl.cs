/*
 * Lets the user pick a source type, then a source of that type, and lists that source's parameters
 * in a FixedList. Static parameters appear in grey; user parameters are added, edited and deleted
 * through BaseParameterSettingsForm. SelectedSourceType and SelectedSourceId decide which source
 * is shown, and changing the type clears both the name list and the selected source. SetContaner
 * must be called first, because SourceColl stays null until then. Every change made in the list is
 * written straight into the chosen source's UserParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
	internal partial class BaseParametersControl : UserControl
	{
		string PluginUID;

		string SelectedSourceType;

		string SelectedSourceId;
        
		SourceCollection SourceColl;

		public BaseParametersControl()
		{
			InitializeComponent();
			InitializeControlsDgv();
		}

		/// <summary>
		/// Swaps the list's ValueColumn for Type and Path columns. Each row is added as {name,
		/// type, path}, matching the column order Name, Type, Path.
		/// </summary>
		void InitializeControlsDgv()
		{
			ParametersFl.MainDgv.ColumnHeadersVisible = true;
			ParametersFl.MainDgv.Columns["NameColumn"].HeaderText = "Parameter name";
			ParametersFl.MainDgv.Columns["NameColumn"].Width = 90;
			ParametersFl.MainDgv.Columns.Remove("ValueColumn");
			ParametersFl.MainDgv.Columns.Add("TypeColumn", "Type");
			ParametersFl.MainDgv.Columns["typeColumn"].Width = 60;
			ParametersFl.MainDgv.Columns.Add("PathColumn", "Path");
			ParametersFl.MainDgv.Columns["PathColumn"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

		public void SetContaner(SourceCollection sources, string pluginUID)
		{
			if (sources == null || string.IsNullOrEmpty(pluginUID))
			{
				throw new ArgumentException();
			}

			PluginUID = pluginUID;

			SourceColl = sources;
			SelectedSourceId = string.Empty;
			SelectedSourceType = string.Empty;

			SourceColl.Factories.ForEach(x => SourceTypeCb.Items.Add(x.SourceTypeName));

			// SelectedSourceType is still empty at this point, so this call leaves the name combo
			// and the parameter list disabled until a type is picked.
			SetSelectedSourceType();
		}

		#region Form

		void SetSelectedSourceParameters()
		{
			ParametersSource source = null;
			if (!string.IsNullOrEmpty(SelectedSourceId))
			{
				source = SourceColl.Sources.Find(x => x.Id == SelectedSourceId);
			}

			ParametersFl.Clear();

			// The list is enabled only when SelectedSourceId matches a source in the collection.
			bool en = source == null ? false : true;
			ParametersFl.Enabled = en;

			if (!en)
			{
				return;
			}

			// Static rows are added with the extra true flag and coloured grey.
			// EditParameterSettings only edits ids found in UserParameters, so these rows cannot
			// be edited.
			source.StaticParameters.ForEach(x => 
            { 
                ParametersFl.Add(x.Id, new string[] { x.Name, x.ValueType.ToString(), x.Path }, true); 
                ParametersFl.SetElementColor(x.Id, System.Drawing.Color.LightGray); 
            });
			source.UserParameters.ForEach(x => ParametersFl.Add(x.Id, new string[] { x.Name, x.ValueType.ToString(), x.Path }));
		}

		void SetSelectedSourceType()
		{
			ParametersFl.Clear();
			SourceNameCb.Items.Clear();
			SelectedSourceId = string.Empty;
			bool en = string.IsNullOrEmpty(SelectedSourceType) ? false : true;
			SourceNameCb.Enabled = en;
			if (en)
			{
				// The name combo lists only sources of the chosen type, but the selection handler
				// later looks a source up by Name alone.
				SourceColl.Sources.FindAll(x => x.SourceTypeName == SelectedSourceType).ForEach(x => SourceNameCb.Items.Add(x.Name));
			}
			SetSelectedSourceParameters();
		}
		#endregion

		#region Params

		void AddParameterSettings()
		{
			try
			{
				if (!SourceColl.Sources.Exists(x => x.Id == SelectedSourceId))
				{
					return;
				}

				ParametersSource source = SourceColl.Sources.Find(x => x.Id == SelectedSourceId);
				
				// The form checks uniqueness against a clone of the source. The new parameter
				// joins the real source's UserParameters only when the dialog returns OK.
				BaseParameterSettingsForm frm = new BaseParameterSettingsForm((ParametersSource)source.Clone(), PluginUID);
				if (frm.ShowDialog() == DialogResult.OK)
				{
					source.UserParameters.Add(frm.RetParameter);
					ParametersFl.Add(frm.RetParameter.Id, new string[] { frm.RetParameter.Name, frm.RetParameter.ValueType.ToString(), frm.RetParameter.Path });
				}
			}
			catch (Exception ex)
			{
				MPluginsCommon.Error(PluginUID, "Parameters list editing is faild.", ex);
				MessageBox.Show("Parameters list editing is faild.:" + ex.Message);
			}
		}

		void EditParameterSettings()
		{
			try
			{
				if (!SourceColl.Sources.Exists(x => x.Id == SelectedSourceId))
				{
					return;
				}

				ParametersSource source = SourceColl.Sources.Find(x => x.Id == SelectedSourceId);
				string tempId = ParametersFl.SelectedElementId;
				// Stops quietly when no row is selected, the row is missing from the list, or the
				// row is a static parameter.
				if (string.IsNullOrEmpty(tempId) || !ParametersFl.Values.ContainsKey(tempId) || !source.UserParameters.Exists(x => x.Id == tempId))
				{
					return;
				}

				BaseParameter retParam = source.UserParameters.Find(x => x.Id == tempId);
				int index = source.UserParameters.IndexOf(retParam);

				BaseParameterSettingsForm frm = 
					new BaseParameterSettingsForm(retParam, (ParametersSource)((EventParametersSource)source.Clone()), PluginUID);

				if (frm.ShowDialog() == DialogResult.OK)
				{
					// Every user parameter with the edited Id is replaced by the form's result.
					// That result is the same retParam instance the form was given.
					for (int i = 0; i < source.UserParameters.Count; i++)
					{
						if (source.UserParameters[i].Id == tempId)
						{
							source.UserParameters[i] = frm.RetParameter;
						}
					}

					ParametersFl.Edit(frm.RetParameter.Id, new string[] { frm.RetParameter.Name, frm.RetParameter.ValueType.ToString(), frm.RetParameter.Path });
				}
			}
			catch (Exception ex)
			{
				MPluginsCommon.Error(PluginUID, "Parameters list editing is faild.", ex);
				MessageBox.Show("Parameters list editing is faild.:" + ex.Message);
			}
		}
		#endregion

		#region Events

		private void SourceNameCb_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (SourceNameCb.SelectedItem != null)
				{
					if (SourceColl.Sources.Exists(x => x.Name == SourceNameCb.SelectedItem.ToString()))
					{
						// Find returns the first source with this name; its Id becomes the
						// selection and the parameter list is rebuilt.
						SelectedSourceId = SourceColl.Sources.Find(x => x.Name == SourceNameCb.SelectedItem.ToString()).Id;
						SetSelectedSourceParameters();
					}
				}
			}
			catch (Exception ex)
			{
				MPluginsCommon.Error(PluginUID, ex);
				MessageBox.Show(ex.Message);
			}
		}

		private void SourceTypeCb_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (SourceTypeCb.SelectedItem != null)
				{
					// Only type names that some factory provides are accepted; any other selection
					// keeps the current state.
					if (SourceColl.Factories.Exists(x => x.SourceTypeName == SourceTypeCb.SelectedItem.ToString()))
					{
						SelectedSourceType = SourceTypeCb.SelectedItem.ToString();
						SetSelectedSourceType();
					}
				}
			}
			catch (Exception ex)
			{
				MPluginsCommon.Error(PluginUID, ex);
				MessageBox.Show(ex.Message);
			}
		}

		private void ParametersFl_AddElement(object sender, EventArgs e)
		{
			AddParameterSettings();
		}

		private void ParametersFl_EditElement(object sender, EventArgs e)
		{
			EditParameterSettings();
		}

		private void ParametersFl_DeletedElement(object sender, EventArgs e)
		{
			try
			{
				if (!SourceColl.Sources.Exists(x => x.Id == SelectedSourceId))
				{
					return;
				}

				ParametersSource source = SourceColl.Sources.Find(x => x.Id == SelectedSourceId);

				// Runs after the row has left the list, so any user parameter whose Id is no
				// longer a key in Values is dropped. Example: list ids a, b, c; after b is deleted
				// only a and c remain, so b is removed. Static parameters are never touched.
				source.UserParameters.RemoveAll(parm => !ParametersFl.Values.ToList().Exists(x => x.Key == parm.Id));
			}
			catch (Exception ex)
			{
				MPluginsCommon.Error(PluginUID, "Parameters list editing is faild.", ex);
				MessageBox.Show("Parameters list editing is faild.:" + ex.Message);
			}
		}

		#endregion
	}
}
