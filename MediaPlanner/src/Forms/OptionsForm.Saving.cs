/*
 * Saves the options form: the report-template editor, the OK button that validates input and
 * copies every tab's controls into the settings object before saving it, display-item color and
 * font editing, and mouse-click capture. The report grid handlers keep the editor in step with the
 * current row. SaveTemplates writes the editor text into curReportTemplate's active application,
 * and FillTemplates then loads the new row and replaces curReportTemplate. Display items follow
 * the same save-then-load pattern through currentDisplayItem and SaveDisplayItem. A single mouse
 * click waits in savedClick while doubleClickTimer runs, so it is recorded only if no double click
 * arrives first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Solrovan.Sys;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.Utilities;
using storm.controls;
using Solrovan;
using MediaPlanner.ReportProcessors;

namespace MediaPlanner.Forms
{
    /// <summary>
    /// Форма "Опции"
    /// </summary>
    public partial class OptionsForm : Form
    {
        #region Report Form

        /// <summary>
        /// Appends clipboard text to the template editor for the current processor type. Nothing
        /// happens when the clipboard holds no text or when GetCurrentTemplateBox returns null,
        /// which it does for every type except Xslt.
        /// </summary>
        private void pasteClipboardButton_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                TextBox templateTextBox = GetCurrentTemplateBox();
                if (templateTextBox != null)
                {
                    // AppendText adds at the end of the editor, so any existing template text is
                    // kept rather than replaced.
                    templateTextBox.AppendText(Clipboard.GetText());
                }
            }
        }

        /// <summary>
        /// Loads the file picked in the dialog as XML and replaces the editor text with the parsed
        /// markup. GetCurrentTemplateOpenFileDialog sets the filter before the dialog is shown.
        /// </summary>
        private void pasteFileButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = GetCurrentTemplateOpenFileDialog();
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                var templateTextBox = GetCurrentTemplateBox();
                if (templateTextBox != null)
                {
                    var xmlDocument = new XmlDocument();
                    // With no resolver, external resources the file refers to, such as a DTD, are
                    // not fetched while loading.
                    xmlDocument.XmlResolver = null;
                    try
                    {
                        // Only XmlException is caught. Malformed XML shows the parser message and
                        // returns, leaving the editor text unchanged.
                        xmlDocument.Load(fileDialog.OpenFile());
                    }
                    catch (XmlException ex)
                    {
                        MessageBox.Show(ex.Message, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // InnerXml is the document serialized again. PreserveWhitespace is left false,
                    // so insignificant whitespace from the file is not kept.
                    templateTextBox.Text = xmlDocument.InnerXml;
                }
            }
        }

        /// <summary>
        /// Moving to another cell saves the editor text into the template that was current until
        /// now, then clears the editor and loads the new row. The order matters: FillTemplates
        /// replaces curReportTemplate, so saving after it would write the old text into the newly
        /// selected template.
        /// </summary>
        private void reportTemplatesGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            SaveTemplates();
            // Clearing first means a row with no bound template, for which FillTemplates sets no
            // text, shows an empty editor instead of the previous row's text.
            xsltTemplateTextBox.Clear();
            FillTemplates();
        }

        private void reportTemplatesGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 is reported for header cells, which hold no template data.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                var cell = reportTemplatesGrid[e.ColumnIndex, e.RowIndex];
                // Clears any error that RowValidating left on this cell, now that the user has
                // edited it.
                cell.ErrorText = String.Empty;
                // The editor text is written back before the refill, as on a row change. A change of
                // application has already made the new one active, so the old one's text is not
                // written over it.
                if (e.ColumnIndex != reportTemplateApplicationColumn.Index)
                    SaveTemplates();
                xsltTemplateTextBox.Clear();
                FillTemplates();
            }
        }

        /// <summary>
        /// Keeps the user on a row whose name or application cell is empty by cancelling
        /// validation. The new-row placeholder is exempt. Only the first empty cell is marked: an
        /// empty name returns before the application cell is checked.
        /// </summary>
        private void reportTemplatesGrid_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewRow row = reportTemplatesGrid.Rows[e.RowIndex];
            if (row.IsNewRow)
                return;
            DataGridViewCell nameCell = row.Cells[reportTemplateNameColumn.Name];
            DataGridViewCell programCell = row.Cells[reportTemplateApplicationColumn.Name];

            // The `as string` cast turns a non-string value into null, so such a value also counts
            // as empty.
            if (String.IsNullOrEmpty(nameCell.Value as string))
            {
                nameCell.ErrorText = Resources.Str_EmptyInputValue;
                e.Cancel = true;
                return;
            }

            if (String.IsNullOrEmpty(programCell.Value as string))
            {
                programCell.ErrorText = Resources.Str_EmptyInputValue;
                e.Cancel = true;
            }
        }

        #endregion

        #region Button Handlers

        /// <summary>
        /// Checks permission, writes pending editor state into its objects, rebuilds the edited
        /// lists, validates, and persists the templates. It then copies control values into
        /// settings, saves settings and payment ways, writes a log entry and closes the dialog with
        /// OK. Any early return leaves the form open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Without the ACC_SETUP right the method returns before touching any settings or
            // templates.
            if (!component.CheckPermission(RIGHTS.ACC_SETUP, true))
                return;

            // The template editor and the display tab only save on a selection change, so the
            // pending edits of the current template and display item are written here first.
            SaveTemplates();

            SaveDisplayItem(currentDisplayItem);
            SaveSpotTypesList();

            // Only attributes with at least one of the three flags set produce a setting. For
            // example, an attribute with only CheckConflicts true yields one entry, and one with
            // all three flags false is left out.
            var userAttributeSettings = new List<UserAttributeSetting>();

            UserAttributeSetting setting;
            foreach (KeyValuePair<MediaType, List<PhonogramAttributeInfo>> pair in attributesInfo)
            {
                foreach (PhonogramAttributeInfo info in pair.Value)
                {
                    if (info.CheckConflicts || info.DisallowConflicts || info.AdvertisingGridShowing)
                    {
                        setting = new UserAttributeSetting
                                      {
                                              AttributeId = info.Id,
                                              CheckConflicts = info.CheckConflicts,
                                              DisallowConflicts = info.DisallowConflicts,
                                              AdvertisingGridShowing = info.AdvertisingGridShowing
                                          };
                        userAttributeSettings.Add(setting);
                    }
                }
            }

            // The list is stored on tempSettings first and is copied into settings further down,
            // together with the other tempSettings values.
            tempSettings.UserAttributeSettings =
                new ImmutableList<UserAttributeSetting>(userAttributeSettings);

            //добавить возможные конфликты дня с закрытым эфиром

            {
                // The grid is bound to the NamedConflictValue list built by LoadPossibleConflicts,
                // so its checkbox edits are read back here and turned into plain ConflictValue
                // pairs.
                var newConflicts = (List<NamedConflictValue>)dataGridPossibleConflicts.DataSource;
                {
                    var list = new List<ConflictValue>();
                    foreach (NamedConflictValue var in newConflicts)
                    {
                        list.Add(new ConflictValue(var.Conflict, var.Checked));
                    }
                    tempSettings.ClosedDayPossibleConflicts = new ImmutableList<ConflictValue>(list);

                    //шорт каты
                    {
                        var keyboardShortcuts = (List<MpShortcut>)ShortcutsDataGrid.DataSource;
                        {
                            // Each grid shortcut is matched by type against the entries taken from
                            // settings.ShortCuts. A matched entry takes the grid's key code, and
                            // grid rows with no match are skipped.
                            List<MpShortcut> shortcuts = new List<MpShortcut>(settings.ShortCuts.ToArray());

                            MpShortcut shortcut;
                            foreach (var var in keyboardShortcuts)
                            {
                                // The ShortcutByType method of a probe built from the grid row's
                                // type serves as the Find predicate.
                                shortcut = shortcuts.Find((new MpShortcut(var.ShortCutType)).ShortcutByType);
                                if (shortcut != null)
                                    shortcut.ShortCutCode = var.ShortCutCode;
                            }
                        }

                        // On failure ValidateForm has already marked the field and switched to its
                        // tab. The method returns with the dialog still open and nothing
                        // persisted.
                        if (!ValidateForm())
                            return;

                        float vatValue;
                        try
                        {
                            // An empty or non-numeric VAT text throws here. Its message is shown
                            // and none of the persistence below runs.
                            vatValue = Convert.ToSingle(vatValueTextBox.Text.Trim());
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }

                        // Шаблоны
                        foreach (ReportTemplate template in reportTemplates)
                        {
                            // The template status decides the data-accessor call. A new template
                            // is added once for each of its applications, a deleted one is
                            // removed, and every other status goes through UpdateReportTemplate.
                            if (template.TemplateStatus == ReportTemplate.ReportTemplateStatus.NEW_TEMPLATE)
                            {
                                foreach (ReportApplication application in template.ReportApplications)
                                    component.DataAccessor.AddReportTemplate(template, application);
                            }
                            else if (template.TemplateStatus == ReportTemplate.ReportTemplateStatus.DELETED_TEMPLATE)
                            {
                                component.DataAccessor.DeleteReportTemplate(template);
                            }
                            else
                            {
                                component.DataAccessor.UpdateReportTemplate(template);
                            }
                        }

                        // Values edited through dialogs, such as colors and styles, live in
                        // tempSettings and are copied over here. Plain control values are read
                        // straight from the controls.
                        settings.MediaPlanDefaultPeriodView = tempSettings.MediaPlanDefaultPeriodView;
                        settings.MediaPlanReadOnlyStatuses[MediaPlanStatus.Approved] = ApprovedForReadingCheckBox.Checked;
                        settings.MediaPlanReadOnlyStatuses[MediaPlanStatus.Blocked] = BlockedForReadingCheckBox.Checked;
                        settings.MediaPlanReadOnlyStatuses[MediaPlanStatus.Reserved] = ReservedForReadingCheckBox.Checked;
                        settings.MediaPlanReadOnlyStatuses[MediaPlanStatus.ToAir] = OnAirForReadingCheckBox.Checked;

                        settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.None] = NoneForBalanceCheckBox.Checked;
                        settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.Agreed] = AgreedForBalanceCheckBox.Checked;
                        settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.Approved] = ApprovedForBalanceCheckBox.Checked;
                        settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.Reserved] = ReservedForBalanceCheckBox.Checked;
                        settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.ToAir] = OnAirForBalanceCheckBox.Checked;
                        settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.Blocked] = BlockedForBalanceCheckBox.Checked;
                        settings.MediaPlanCalculateBalanceStatuses[MediaPlanStatus.Closed] = ClosedForBalanceCheckBox.Checked;

                        settings.CurrencyName = currencyNameTextBox.Text;
                        settings.MpNameTemplate = MpNameTemplateTextBox.Text.Trim();
                        // SelectedIndex is cast directly to ConflictWorkType, so the order of the
                        // list items must follow the enum's numeric values. The same holds for the
                        // other ConflictWorkType lists below.
                        settings.SeveralSpotsInBlock = (ConflictWorkType)severalSpotsInBlockList.SelectedIndex;
                        // Convert.ToBoolean of an int gives false only for 0. Index 0 therefore
                        // stores false, and any later index stores true.
                        settings.PhLabelsExists = Convert.ToBoolean(emptyPhLabelsList.SelectedIndex);

                        settings.UseStaticSpotsInBlockCheck = useStaticSpotsInBlock.Checked;
                        settings.VoiceRepeatCheck.Enabled = voiceRepeatCheckBox.Checked;
                        settings.SimplifiedMediaPlanStateCheck = simplifiedStateControlСheckBox.Checked;
                        settings.DisableEqualsMediaPlanNameCheck = disableEqualsMpNameСheckBox.Checked;
                        settings.OneClientConflictCheck = oneClientConflictCheck.Checked;

                        settings.DisallowAddSpotToOverflowBlock = disallowAddSpotToOverflowBlockCheck.Checked;
                        settings.DisallowChangeStateToReservedWithOverflowBlock = disallowChangeStateToReservedWithOverflowBlockCheck.Checked;

                        settings.PhonogramBroadcastNotEqualsToBlockBroadcast = (ConflictWorkType)controlBlockPhBroadcastsList.SelectedIndex;
                        settings.PhWithBroadcastInBlockWithoutBroadcast = (ConflictWorkType)controlBlocWithoutBroadcastList.SelectedIndex;
                        settings.PhWithoutBroadcastInBlockWithBroadcast = (ConflictWorkType)controlPhWithoutBroadcastList.SelectedIndex;
                        settings.SpotsWithSamePositions = (ConflictWorkType)checkSpotsPositionsList.SelectedIndex;

                        // The boxes hold seconds and settings store milliseconds: "15" becomes
                        // 15000. ValidateForm has accepted these three texts, and the two below it
                        // must also be greater than zero.
                        settings.DefaultPhonogramDuration = int.Parse(defaultPhonogramDuration.Text) * 1000;
                        settings.DefaultDirectInclusionDuration = int.Parse(defaultDirectInclusionDurationTextBox.Text) * 1000;
                        settings.DefaultInnerPhonogramDuration = int.Parse(defaultDurationInnerPhonogramTextBox.Text) * 1000;

                        // Stored exactly as entered, without the seconds-to-milliseconds scaling
                        // applied above.
                        settings.DefaultPeridDelayForBill = int.Parse(defaultPeridDelayForBillTextBox.Text);

                        settings.FullCellColor = tempSettings.FullCellColor;
                        settings.FullCellOutlineColor = tempSettings.FullCellOutlineColor;
                        settings.PartialCellColor = tempSettings.PartialCellColor;
                        settings.WeekendCellColor = tempSettings.WeekendCellColor;

                        settings.ClosedDayCellColor = tempSettings.ClosedDayCellColor;
                        settings.EmptyCellColor = tempSettings.EmptyCellColor;
                        settings.DisabledCellColor = tempSettings.DisabledCellColor;

                        settings.ConflictColor = tempSettings.ConflictColor;
                        settings.ConflictVerticalSectionColor = tempSettings.ConflictVerticalSectionColor;
                        settings.ConflictVerticalSectionBackColor = tempSettings.ConflictVerticalSectionBackColor;
                        settings.CommaColor = tempSettings.CommaColor;

                        settings.ManagerVersionColor = tempSettings.ManagerVersionColor;
                        settings.TrafficManagerVersionColor = tempSettings.TrafficManagerVersionColor;
                        settings.FirstInBlockCellColor = tempSettings.FirstInBlockCellColor;
                        settings.SecondInBlockCellColor = tempSettings.SecondInBlockCellColor;
                        settings.ThirdInBlockkCellColor = tempSettings.ThirdInBlockkCellColor;
                        settings.LastInBlockCellColor = tempSettings.LastInBlockCellColor;
                        settings.ReleasedTrailerStyle = tempSettings.ReleasedTrailerStyle;
                        settings.NotReleasedTrailerStyle = tempSettings.NotReleasedTrailerStyle;
                        settings.BonusReleaseStyle = tempSettings.BonusReleaseStyle;
                        settings.SetPhonogramReleasedClick = tempSettings.SetPhonogramReleasedClick;
                        settings.SetPhonogramNotReleasedClick = tempSettings.SetPhonogramNotReleasedClick;
                        settings.MediaPlanSpotsInTimeStateStyle = tempSettings.MediaPlanSpotsInTimeStateStyle;

                        settings.UserAttributeSettings = tempSettings.UserAttributeSettings;

                        settings.ClosedDayPossibleConflicts = tempSettings.ClosedDayPossibleConflicts;

                        settings.LogbookEnableCheck = EnableLogWriter.Checked;
                        settings.LogbookPath = CacheBookPath.Text;

                        settings.VatEnabled = vatEnableCheckBox.Checked;
                        // Convert.ToSingle reads the text with the current culture's decimal
                        // separator. The value was parsed before the templates were sent to the
                        // data accessor.
                        settings.VatValue = vatValue;

                        // Region presets are written only when the form edits the Common options.
                        if (CurrentOption == OptionType.Common)
                        {
                            settings.RegionItems = new ImmutableList<RegionItem>(PresetsList);
                        }

                        // Сохранить групп боксы
                        foreach (Setting<int> setting2 in settingsBindings.Keys)
                        {
                            // Each Setting<int> is bound to a checkable group box and a text box.
                            // ValidateForm has checked that each text is a non-negative integer,
                            // so the parse in SaveSettingGroupBox succeeds.
                            var pair = settingsBindings[setting2];
                            var groupBox = pair.First;
                            var textBox = pair.Second;
                            SaveSettingGroupBox(setting2, groupBox, textBox);
                        }

                        // Вид отображения количества спротов
                        settings.AlphaIdentifierCheck = Convert.ToBoolean(SpotsViewStyleList.SelectedIndex);
                        // The control values are decimal and are narrowed to float for storage.
                        settings.HorizontalGridScaleValue = (float)HorizontalGridScale.Value;
                        settings.FillingProgressEnabled = FillingProgressEnabled.Checked;
                        settings.FillingProgressScale = (float)FillingProgressScale.Value;

                        // Период в соответствии со спротами
                        settings.MediaplanPeriodBySpotsPositions = MediaplanPeriodBySpotsCheckBox.Checked;

                        //Формировать имя счета автоматически
                        settings.BillNameAutoGenerate = BillAutoNameGenerateCheckBox.Checked;

                        //Расширенная информация о занимаемом времени эфира в дни "плохого" эфира
                        settings.OccupationTimeExtendedInfo = ExtInfoForOccupationTimeCheckBox.Checked;

                        // Сервисные спроты
                        settings.StaticSpotsInBlock = new ImmutableList<StaticBlock>((List<StaticBlock>)SheduleServiceDataGrid.DataSource);

                        settings.ReportCatalog = ReportCatalogTextBox.Text;

                        settings.AutoOpenReport = openReportCheckBox.Checked;

                        // The three radio buttons are tested in turn. If none is checked,
                        // ReportSaveType keeps the value it already had.
                        if (createNewReportRadioButton.Checked)
                        {
                            settings.ReportSaveType = ReportSaveType.CreateNewReport;
                        }
                        if (overrideReportRadioButton.Checked)
                        {
                            settings.ReportSaveType = ReportSaveType.OverrideReport;
                        }
                        if (askReportRadioButton.Checked)
                        {
                            settings.ReportSaveType = ReportSaveType.SendQuestionReport;
                        }

                        // The combo's selected index itself is stored as the rounding precision,
                        // and the second combo's index is cast to PrecissionType.
                        settings.RoundPrecission = roundPrecissionComboBox.SelectedIndex;
                        settings.PrecissionType = (PrecissionType)roundTypePrecissionComboBox.SelectedIndex;

                        // Сохранить настройки
                        settings.Save(component.DataAccessor, component.SettingsNode);

                        // Способы оплаты
                        SavePaymentWays();

                        // Запись в логбук
                        var parameters = new StringBuilder();
                        // The log text is chosen by CurrentOption. It is written only after
                        // settings and payment ways have been saved.
                        if (CurrentOption == OptionType.Common)
                        {
                            parameters.Append("@ Local options was changed ");
                        }
                        else
                        {
                            parameters.Append("@ Common options was changed ");
                        }
                        component.WriteLog(parameters.ToString(), Actions.Settings);

                        // Закрыть форму
                        DialogResult = DialogResult.OK;
                    }
                }
            }
        }

        /// <summary>
        /// Runs its checks in a fixed order and stops at the first failure, marking that control
        /// and selecting its tab. It returns true only if the currency name is non-empty, the
        /// phonogram duration is an integer, every bound setting text is a non-negative integer,
        /// and both the direct-inclusion and inner-phonogram durations are positive integers.
        /// </summary>
        private bool ValidateForm()
        {
            if (String.IsNullOrEmpty(currencyNameTextBox.Text))
            {
                SetErrorProvider(currencyNameTextBox, -20, Resources.Str_EmptyInputValue);
                optionsTabControl.SelectTab(generalOptionsTabPage);
                return false;
            }

            int value;
            // TryParse accepts zero and negative numbers here, unlike the two duration checks
            // below.
            if (!Int32.TryParse(defaultPhonogramDuration.Text, out value))
            {
                SetErrorProvider(defaultPhonogramDuration, -20, Resources.Str_InvalidInputValue);
                optionsTabControl.SelectTab(generalOptionsTabPage);
                return false;
            }

            // Проверка введённых значений для устанавливаемых конфликтов
            foreach (var var in settingsBindings.Values)
            {
                var item = var;

                if (!IsUnsignedIntNumber(item.Second.Text))
                {
                    SetErrorProvider(item.Second, -20, Resources.Str_InvalidInputValue);

                    optionsTabControl.SelectTab(conflictPage);
                    return false;
                }
            }

            try
            {
                // A parse exception and the explicit throw for values of zero or less end in the
                // same catch. "0", "-3" and "abc" all fail.
                if (Int32.Parse(defaultDirectInclusionDurationTextBox.Text) <= 0)
                {
                    throw new Exception();
                }
            }
            catch
            {
                SetErrorProvider(defaultDirectInclusionDurationTextBox, -20, Resources.Str_InvalidInputValue);
                optionsTabControl.SelectTab(generalOptionsTabPage);
                return false;
            }

            try
            {
                if (Int32.Parse(defaultDurationInnerPhonogramTextBox.Text) <= 0)
                {
                    throw new Exception();
                }
            }
            catch
            {
                SetErrorProvider(defaultDurationInnerPhonogramTextBox, -20, Resources.Str_InvalidInputValue);
                optionsTabControl.SelectTab(generalOptionsTabPage);
                return false;
            }

            return true;
        }

        /// <summary>
        /// SetIconPadding sets the gap between the icon and the control. The value -20 used by
        /// every caller pulls the icon back over the control's right edge.
        /// </summary>
        private void SetErrorProvider(Control control, int padding, string message)
        {
            errorProvider.SetError(control, message);
            errorProvider.SetIconPadding(control, padding);
        }

        #endregion

        #region Fillers

        /// <summary>
        /// Only the Xslt processor has an editor box. Any other type yields null, and the paste
        /// handlers check for that.
        /// </summary>
        private TextBox GetCurrentTemplateBox()
        {
            switch (GetCurrentReportProcessorType())
            {
                case ReportProcessorType.Xslt:
                    return xsltTemplateTextBox;
            }
            return null;
        }

        /// <summary>
        /// The filter is set only for Xslt. For other types the same dialog is returned with
        /// whatever filter it last had.
        /// </summary>
        private OpenFileDialog GetCurrentTemplateOpenFileDialog()
        {
            switch (GetCurrentReportProcessorType())
            {
                case ReportProcessorType.Xslt:
                    openFileDialog.Filter = "XSL files (*.xsl)|*.xsl|XSLT files (*.xslt)|*.xslt|All files (*.*)|*.*";
                    break;
            }
            return openFileDialog;
        }

        /// <summary>
        /// Shows the XsltTemplate of the current row's active application and makes that row's
        /// template current. When the row has no bound item, such as the new-row placeholder, the
        /// text is not touched and curReportTemplate becomes null. With no current cell,
        /// curReportTemplate is cleared, so SaveTemplates then does nothing.
        /// </summary>
        private void FillTemplates()
        {
            if (reportTemplatesGrid.CurrentCell != null)
            {
                DataGridViewRow row = reportTemplatesGrid.Rows[reportTemplatesGrid.CurrentCell.RowIndex];
                var template = (ReportTemplate)row.DataBoundItem;
                if (template != null)
                {
                    ReportApplication application = template.ActiveApplication;
                    xsltTemplateTextBox.Text = application.XsltTemplate;
                }
                curReportTemplate = template;
                UpdateReportProcessorArias();
            }
            else
            {
                curReportTemplate = null;
            }
        }

        /// <summary>
        /// Сохранение шаблонов
        /// </summary>
        private void SaveTemplates()
        {
            // Does nothing when no template is current or it has no active application. It must
            // run before FillTemplates switches curReportTemplate, or the text would land on the
            // wrong template.
            if (curReportTemplate != null && curReportTemplate.ActiveApplication != null)
            {
                ReportApplication application = curReportTemplate.ActiveApplication;
                application.XsltTemplate = xsltTemplateTextBox.Text;
            }
        }

        #endregion

        #region Setting GroupBox Saved Fillers

        /// <summary>
        /// Mirrors SaveSettingGroupBox: the group box check state shows Enabled, and the text box
        /// shows the value.
        /// </summary>
        private static void FillSettingGroupBox(Setting<int> setting, CheckableGroupBox groupBox, TextBox textBox)
        {
            groupBox.Checked = setting.Enabled;
            textBox.Text = setting.Value.ToString();
        }

        private static void SaveSettingGroupBox(Setting<int> setting, CheckableGroupBox groupBox, TextBox textBox)
        {
            setting.Enabled = groupBox.Checked;
            // int.Parse relies on ValidateForm having accepted this text as a non-negative
            // integer.
            setting.Value = int.Parse(textBox.Text);
        }

        #endregion

        #region Validation

        /// <summary>
        /// True for integer text of 0 or more. "0", "42" and "+5" pass, while "-1", "" and "4.5"
        /// fail.
        /// </summary>
        private static bool IsUnsignedIntNumber(string value)
        {
            int unsignedIntValue;
            return int.TryParse(value, out unsignedIntValue) && !(unsignedIntValue < 0);
        }

        #endregion

        #region Display Tab Handlers

        /// <summary>
        /// Saves the controls into the previously selected display item, then loads the newly
        /// selected one. A null selection is ignored, so currentDisplayItem keeps its last value.
        /// </summary>
        private void elementsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (elementsListBox.SelectedItem == null)
                return;

            if (currentDisplayItem != null)
            {
                SaveDisplayItem(currentDisplayItem);
            }

            // Перезагрузить информацию по выделенному компоненту
            currentDisplayItem = (DisplayItem)elementsListBox.SelectedItem;

            // Загрузить атрибуты цвета фона
            foreColorLabel.Enabled = currentDisplayItem.HasForeColor;
            customForeColorButton.Enabled = currentDisplayItem.HasForeColor;
            foreColorComboBox.Enabled = currentDisplayItem.HasForeColor;
            // The default color and its text are assigned before Color, so the combo knows its
            // default when the item's current color is set.
            foreColorComboBox.DefaultColor = currentDisplayItem.DefaultForeColorBase;
            foreColorComboBox.DefaultColorRepr = currentDisplayItem.DefaultForeColorRepr;
            foreColorComboBox.Color = currentDisplayItem.ForeColor;

            // Загрузить атрибуты цвета фона
            backColorLabel.Enabled = currentDisplayItem.HasBackColor;
            customBackColorButton.Enabled = currentDisplayItem.HasBackColor;
            backColorComboBox.Enabled = currentDisplayItem.HasBackColor;
            backColorComboBox.DefaultColor = currentDisplayItem.DefaultBackColorBase;
            backColorComboBox.DefaultColorRepr = currentDisplayItem.DefaultBackColorRepr;
            backColorComboBox.Color = currentDisplayItem.BackColor;

            // Загрузить атрибуты шрифта
            fontGroupBox.Enabled = currentDisplayItem.HasFont;
            // The font checkboxes are loaded only for items that have a font. Otherwise they keep
            // the previous item's states, which SaveDisplayItem in turn does not store for such
            // items.
            if (fontGroupBox.Enabled)
            {
                boldCheckBox.CheckState = BoolToCheckState(currentDisplayItem.Bold);
                italicCheckBox.CheckState = BoolToCheckState(currentDisplayItem.Italic);
                underlineCheckBox.CheckState = BoolToCheckState(currentDisplayItem.Underline);
            }
        }

        /// <summary>
        /// Both colors are written back even when HasForeColor or HasBackColor is false, using
        /// whatever the disabled combos hold. Font flags are written only when HasFont is true.
        /// </summary>
        private void SaveDisplayItem(DisplayItem displayItem)
        {
            // Сохранить цвет фона
            displayItem.BackColor = backColorComboBox.Color;
            displayItem.ForeColor = foreColorComboBox.Color;

            // Сохранить атрибуты шрифта
            if (displayItem.HasFont)
            {
                displayItem.Bold = CheckedStateToBool(boldCheckBox.CheckState);
                displayItem.Italic = CheckedStateToBool(italicCheckBox.CheckState);
                displayItem.Underline = CheckedStateToBool(underlineCheckBox.CheckState);
            }

        }

        /// <summary>
        /// Maps the three checkbox states to a nullable bool, with Indeterminate giving null.
        /// BoolToCheckState is its exact inverse, so a value survives a load and save unchanged.
        /// </summary>
        private bool? CheckedStateToBool(CheckState state)
        {
            switch (state)
            {
                case CheckState.Checked:
                    return true;
                case CheckState.Unchecked:
                    return false;
                default:
                    return null;
            }
        }

        private CheckState BoolToCheckState(bool? value)
        {
            return value == null ? CheckState.Indeterminate : (bool)value ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// The color dialog opens with the combo's current color. Cancel leaves the combo as it
        /// was.
        /// </summary>
        private void customForeColorButton_Click(object sender, EventArgs e)
        {
            colorDialog.Color = foreColorComboBox.Color;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                foreColorComboBox.Color = colorDialog.Color;
            }
        }

        private void customBackColorButton_Click(object sender, EventArgs e)
        {
            colorDialog.Color = backColorComboBox.Color;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                backColorComboBox.Color = colorDialog.Color;
            }
        }

        private void useDefaultsButton_Click(object sender, EventArgs e)
        {
            ResetColorSettingsToDefault();
        }

        /// <summary>
        /// Resets every display item, not only the selected one, but refreshes only the selected
        /// item's color combos. The font checkboxes are not reloaded here.
        /// </summary>
        private void ResetColorSettingsToDefault()
        {
            var selectedItem = elementsListBox.SelectedItem;
            foreach (DisplayItem item in elementsListBox.Items)
            {
                item.ResetSettings();
                if (ReferenceEquals(item, selectedItem))
                {
                    backColorComboBox.Color = item.BackColor;
                    foreColorComboBox.Color = item.ForeColor;
                }
            }
        }

        #endregion

        #region Mouse Handlers

        /// <summary>
        /// Removes the same index from the item's Clicks and from the list box. This works because
        /// both hold the same order, as mouseActionsListBox_SelectedIndexChanged fills the box from
        /// Clicks in sequence.
        /// </summary>
        private void removeMouseClickButton_Click(object sender, EventArgs e)
        {
            if (currentMouseActionItem == null || mouseClicksListBox.SelectedIndex == -1) return;

            var index = mouseClicksListBox.SelectedIndex;
            currentMouseActionItem.Clicks.RemoveAt(index);
            mouseClicksListBox.Items.RemoveAt(index);
        }

        private void mouseActionsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selected index of -1 clears the current action, and the click list is then left
            // empty.
            currentMouseActionItem = mouseActionsListBox.SelectedIndex != -1
                                         ? (MouseActionItem)mouseActionsListBox.Items[mouseActionsListBox.SelectedIndex]
                                         : null;

            mouseClicksListBox.Items.Clear();
            if (currentMouseActionItem != null)
            {
                foreach (var item in currentMouseActionItem.Clicks)
                {
                    mouseClicksListBox.Items.Add(item);
                }
            }

            // After Clear and refill no click is selected, so the remove button ends up disabled.
            removeMouseClickButton.Enabled = mouseClicksListBox.SelectedIndex != -1;
        }

        private void mouseClicksListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            removeMouseClickButton.Enabled = mouseClicksListBox.SelectedIndex != -1;
        }

        /// <summary>
        /// Fires only when no double click stopped the timer within the double-click time. The
        /// buffered single click is then recorded unless an equal one is already present. Stopping
        /// the timer first makes it fire once per click.
        /// </summary>
        private void doubleClickTimer_Tick(object sender, EventArgs e)
        {
            doubleClickTimer.Stop();
            MouseActionItemDetail click = savedClick;
            savedClick = null;
            // Contains compares by MouseActionItemDetail's equality, so pressing the same button
            // with the same modifiers again adds nothing.
            if (!currentMouseActionItem.Clicks.Contains(click))
            {
                currentMouseActionItem.Clicks.Add(click);
                mouseClicksListBox.Items.Add(click);
            }
        }

        private void clickSensorLabel_MouseClick(object sender, MouseEventArgs e)
        {
            if (currentMouseActionItem == null)
                return;

            // Built with false, where the double-click handler passes true for the same button and
            // modifiers.
            var detail = new MouseActionItemDetail(false, ModifierKeys, e.Button);
            // For actions that allow double clicks, the single click is held until the timer
            // decides. With a double-click time of 500 ms, a second click within 500 ms raises
            // MouseDoubleClick, which stops the timer, so only the double click is stored.
            // Restarting the timer on each click resets the countdown.
            if (currentMouseActionItem.AllowDoubleClick)
            {
                doubleClickTimer.Interval = SystemInformation.DoubleClickTime;
                doubleClickTimer.Start();
                savedClick = detail;
            }
            else if (!currentMouseActionItem.Clicks.Contains(detail))
            {
                currentMouseActionItem.Clicks.Add(detail);
                mouseClicksListBox.Items.Add(detail);
            }
        }

        private void clickSensorLabel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (currentMouseActionItem == null)
                return;

            // Stopping the timer discards the pending single click. savedClick is overwritten on
            // the next single click.
            doubleClickTimer.Stop();
            var detail = new MouseActionItemDetail(true, ModifierKeys, e.Button);
            if (!currentMouseActionItem.Clicks.Contains(detail))
            {
                currentMouseActionItem.Clicks.Add(detail);
                mouseClicksListBox.Items.Add(detail);
            }
        }

        #endregion

        /// <summary>
        /// Copies tempSettings' closed-day conflicts into a NamedConflictValue list bound to the
        /// grid, which okButton_Click reads back. When the settings hold no list, the grid's data
        /// source is left unchanged.
        /// </summary>
        private void LoadPossibleConflicts()
        {
            //возможные конфликты дня

            //заполнить массив
            if (tempSettings.ClosedDayPossibleConflicts == null)
                return;

            ConflictValue[] array = tempSettings.ClosedDayPossibleConflicts.ToArray();

            var newConflicts = new List<NamedConflictValue>();
            foreach (var var in array)
            {
                newConflicts.Add(new NamedConflictValue(var.Conflict, var.Checked));
            }
            dataGridPossibleConflicts.DataSource = new List<NamedConflictValue>(newConflicts);
        }

        /// <summary>
        /// The folder browser starts at the current log path. Cancelling or picking a folder that
        /// does not exist leaves the path text unchanged.
        /// </summary>
        private void SetLogPathBtn_Click(object sender, EventArgs e)
        {
            FolderBrowser.SelectedPath = CacheBookPath.Text;

            if (DialogResult.OK != FolderBrowser.ShowDialog())
                return;

            if (!Directory.Exists(FolderBrowser.SelectedPath))
            {
                MessageBox.Show(string.Format(Resources.Str_PathIsNotExist, FolderBrowser.SelectedPath),
                                Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            CacheBookPath.Text = FolderBrowser.SelectedPath;
        }

        /// <summary>
        /// Any key pressed in the grid becomes the current row's shortcut code. The row is then
        /// repainted so the new code shows at once.
        /// </summary>
        private void KeyboardEdit_OnKeyDown(object sender, KeyEventArgs e)
        {
            var dataGrid = (DataGridView)sender;
            if (dataGrid == null)
                return;

            DataGridViewRow currentRow = dataGrid.CurrentRow;

            if (currentRow == null)
                return;

            var shortcut = (MpShortcut)currentRow.DataBoundItem;
            if (shortcut == null)
                return;

            // KeyData combines the key code with modifier flags, so Ctrl+S is stored as the value
            // of Keys.S | Keys.Control.
            shortcut.ShortCutCode = (int)e.KeyData;
            dataGrid.InvalidateRow(currentRow.Index);
        }

        /// <summary>
        /// Refills the region presets for the newly selected network. No selection does nothing.
        /// </summary>
        private void OnNetworkChanged(object sender, EventArgs e)
        {
            var selectedNetwork = NetworksList.SelectedItem;

            if (selectedNetwork == null)
                return;

            var network = (Network)selectedNetwork;

            FillPresets(network);
        }
    }
}
