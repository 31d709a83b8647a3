/*
 * Dialog that creates or edits one BaseParameter against a ParametersSource. The first constructor
 * starts from a default parameter. The edit constructor takes the caller's instance as
 * RetParameter and fills the controls from it, so Save writes changes straight into that object.
 * Save accepts the input only if the name and path are non-empty and not used by another entry in
 * Source.AllParameters. On success it copies the three values into RetParameter and closes with
 * DialogResult.OK. Cancel closes without writing anything.
 */
using System;
using System.Windows.Forms;

namespace Solrovan.ManagedPlugins.Components.ParametersParser
{
	internal partial class BaseParameterSettingsForm : Form
	{
		string PluginUID;

		ParametersSource Source;

		public BaseParameter RetParameter { get; private set; }

		public BaseParameterSettingsForm(ParametersSource source, string pluginUid)
		{
			PluginUID = pluginUid;
			Source = source;
			InitializeComponent();
			RetParameter = new BaseParameter();
			// LoadForm must run after InitializeComponent, because the combo box it fills does not
			// exist before that.
			LoadForm();
		}

		public BaseParameterSettingsForm(BaseParameter oldParameter, ParametersSource source, string pluginUid)
		{
			PluginUID = pluginUid;
			Source = source;
			RetParameter = oldParameter;
			InitializeComponent();
			LoadForm();
			// SetValues comes after LoadForm, because it selects the stored type by looking up its
			// name among the items LoadForm added.
			SetValues();
		}

		private void LoadForm()
		{
			foreach (string str in Enum.GetNames(typeof(MPluginsCommon.ValContValueType)))
			{
				ValueTypeCb.Items.Add(str);
			}

			// Preselects String so a new parameter always has a valid type, even if the user never
			// opens the list.
			ValueTypeCb.SelectedIndex = ValueTypeCb.Items.IndexOf(MPluginsCommon.ValContValueType.String.ToString());
		}
		
		private void SetValues()
		{
			NameTb.Text = RetParameter.Name;
			PathTb.Text = RetParameter.Path;
			ValueTypeCb.SelectedIndex = ValueTypeCb.Items.IndexOf(RetParameter.ValueType.ToString());
		}

		private bool CheckValues()
		{
			try
			{
				MPluginsCommon.ValContValueType type = MPluginsCommon.ValContValueType.String;
				type = (MPluginsCommon.ValContValueType)Enum.Parse(typeof(MPluginsCommon.ValContValueType), ValueTypeCb.SelectedItem.ToString());

				// The non-short-circuit & runs both checks, so both text boxes are recolored even
				// when the first check fails.
				if (CheckName() & CheckPath())
				{
					RetParameter.Name = NameTb.Text;
					RetParameter.Path = PathTb.Text;
					RetParameter.ValueType = type;

					return true;
				}
			}
			catch (Exception ex)
			{
				MPluginsCommon.Error(PluginUID, "Parameter settings form.", ex);
			}

			MessageBox.Show("Ошибка проверки параметров.");
			return false;
		}

		private bool CheckName()
		{
			// A name equal to the parameter's own current name passes even though AllParameters
			// holds it: editing "Artist" and leaving it as "Artist" is accepted. For a new
			// parameter the stored name is "", which the empty check already rejects.
			bool res = !string.IsNullOrEmpty(NameTb.Text) && (NameTb.Text == RetParameter.Name || !Source.AllParameters.Exists(x => x.Name == NameTb.Text));

			if (res)
			{
				NameTb.BackColor = System.Drawing.SystemColors.Window;
			}
			else
			{
				NameTb.BackColor = System.Drawing.Color.LightPink;
			}

			return res;
		}

		private bool CheckPath()
		{
			bool res = 
				!string.IsNullOrEmpty(PathTb.Text) && (PathTb.Text == RetParameter.Path || !Source.AllParameters.Exists(x => x.Path == PathTb.Text));

			if (res)
			{
				PathTb.BackColor = System.Drawing.SystemColors.Window;
			}
			else
			{
				PathTb.BackColor = System.Drawing.Color.LightPink;
			}

			return res;
		}

		private void CancelBtn_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void SaveBtn_Click(object sender, EventArgs e)
		{
			if (CheckValues())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// Validates on every keystroke, so clearing the box or typing a duplicate name shows the
		/// message box at each change.
		/// </summary>
		private void NameTb_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (CheckName())
				{
					return;
				}
			}
			catch (Exception ex)
			{
				MPluginsCommon.Error(PluginUID, "Parameter settings form.", ex);
			}
			MessageBox.Show("Ошибка проверки параметров.");
		}

		private void PathTb_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (CheckPath())
				{
					return;
				}
			}
			catch (Exception ex)
			{
				MPluginsCommon.Error(PluginUID, "Parameter settings form.", ex);
			}
			MessageBox.Show("Ошибка проверки параметров.");
		}
	}
}
