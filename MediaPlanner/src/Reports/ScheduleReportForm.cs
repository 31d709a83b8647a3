/*
 * Shows a dialog that gathers a date range, a time-of-day window, block types and a schedule, and
 * turns a MediaGridView into an XML table of per-row, per-day placement counts. There are two
 * set-up paths. In one, SeletedMediaGridView hands in a ready grid view and fixes the date bounds
 * (mode 1). In the other, Load lists networks, OnNetworkChanged lists that network's schedules,
 * and acceptButton_Click loads media plans and builds the grid view itself. GetTable, GetValue and
 * GetBlockPureCost read the mediaGridView and tariffication fields set by these paths, so one of
 * them must have run before those members are called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using storm.controls.planningGrid;

using MediaPlanner.Forms;
using PhonogramReference = MediaPlanner.ObjectModel.ReferenceSet<MediaPlanner.ObjectModel.Phonogram>.ReferenceItem;
namespace MediaPlanner.Reports
{
    public partial class ScheduleReportForm : Form, IReportParams, IDialogReportParams, IMediaPlanEditor
    {
        private Tariffication tariffication;
        private MediaPlannerControl component;
        private MediaGridView mediaGridView;
        private Schedule selectedSchedule;
        /// <summary>
        /// 1 means the grid view was supplied through SeletedMediaGridView. The default 0 means the
        /// form picks the network and schedule and builds the grid view when OK is pressed.
        /// </summary>
        private int mode;
        /// <summary>
        /// Both bounds stay null in network-picking mode. In mode 1 they hold the date part of the
        /// supplied range, and acceptButton_Click rejects any picker range that reaches outside
        /// them.
        /// </summary>
        private DateTime? BaseBeginDate;
        private DateTime? BaseEndDate;

        public BlockOccupationType BlockOccupationType;

        public ScheduleReportForm(MediaPlannerControl component)
        {
            InitializeComponent();
            this.component = component;

            // Each item's index equals its value (hour 0-23, minute 0-59), so GetTable can build
            // TimeSpans straight from SelectedIndex.
            for (int i = 0; i < 24; i++)
            {
                begHourComboBox.Items.Add(i);
                endHourComboBox.Items.Add(i);
            }

            for (int i = 0; i < 60; i++)
            {
                begMinComboBox.Items.Add(i);
                endMinComboBox.Items.Add(i);
            }
            // The default window 00:00 to 23:59 admits blocks at any time of day.
            begHourComboBox.SelectedIndex = 0;
            begMinComboBox.SelectedIndex = 0;
            endHourComboBox.SelectedIndex = 23;
            endMinComboBox.SelectedIndex = 59;
        }

        /// <summary>
        /// Switches the form to mode 1 over an existing grid view and sets up tariffication for it.
        /// from and to must both have values, because reading .Value on an empty nullable throws.
        /// Each picker assignment runs its ValueChanged handler, and once both are set the form's
        /// errors are cleared if from is not after to.
        /// </summary>
        public void SeletedMediaGridView( MediaGridView mediaGridView, DateTime? from, DateTime? to )
        {
            this.mediaGridView = mediaGridView;
            tariffication = new Tariffication(component);
            tariffication.MediaPlan = mediaGridView.MediaPlan;
            tariffication.MediaGridView = mediaGridView;
            mode = 1;
            endDatePicker.Value = to.Value;
            beginDatePicker.Value = from.Value;
            BaseBeginDate = from.Value.Date;
            BaseEndDate = to.Value.Date;
        }

        #region IReportParams Members

        public bool IsDevided
        {
            get { return false; }
        }

        public void UpdateWindowParams(Report report)
        {
        }

        /// <summary>
        /// Returns report parameters by key, or null for any key not listed. The colours are given
        /// as signed ARGB integers in decimal. The dates use the current culture's short date
        /// format.
        /// </summary>
        public string GetValue( string key )
        {
            DateTime fromDate = beginDatePicker.Value;
            DateTime toDate = endDatePicker.Value;


            switch ( key )
            {
                case "disabled-cell-color":
                    return component.Settings.DisabledCellColor.ToArgb().ToString();
                
                case "patial-cell-color":
                    return component.Settings.PartialCellColor.ToArgb().ToString();

                case "from-date":
                    return fromDate.ToShortDateString();

                case "to-date":
                    return toDate.ToShortDateString();

                case "released-count":
                    return mediaGridView.GetPhonogramsTotal( false ).ToString();
                
            }
            return null;
        }

        /// <summary>
        /// Builds one XML document: a header row, then one row per grid row that passes the
        /// block-type and time filters. The document is returned under the empty-string key.
        /// </summary>
        public Dictionary<string, XmlDocument> GetTable()
        {
            XmlDocument xmlDocument = null;
            
            DateTime fromDate = beginDatePicker.Value;
            DateTime toDate = endDatePicker.Value;
    

            // This local hides the field. It uses the combo selection and falls back to the media
            // plan's own schedule, which is what happens in mode 1 where the combo stays empty.
            Schedule selectedSchedule = (Schedule)schedulesComboBox.SelectedItem;
            if ( selectedSchedule == null && mediaGridView != null && mediaGridView.MediaPlan != null )
            {
                selectedSchedule = mediaGridView.MediaPlan.Schedule;
            }


            xmlDocument = new XmlDocument();

            // Create root data node
            XmlNode dataRootNode = xmlDocument.CreateNode( XmlNodeType.Element, "tractt:tract-data", ReportHelper.Urn );
            xmlDocument.AppendChild( dataRootNode );
            XmlNode reportDataNode = xmlDocument.CreateNode( XmlNodeType.Element, "tractt:report-data", String.Empty );
            dataRootNode.AppendChild( reportDataNode );

            // The day count includes both ends, for example the 1st to the 3rd at midnight gives 2
            // + 1 = 3. The value is built from the picker dates without their time of day.
            int countOfDays = ( endDatePicker.Value.Date - beginDatePicker.Value.Date ).Days + 1;

            // Day columns are capped at the number of columns the grid view holds. For example, 10
            // picked days over a 7-column view give day1..day7.
            int count = countOfDays;
            if ( mediaGridView.ColumnsCount < countOfDays )
            {
                count = mediaGridView.ColumnsCount;
            }

            XmlNode headerDataNode = xmlDocument.CreateNode( XmlNodeType.Element, "row", ReportHelper.Urn );
            headerDataNode.AppendChild( ReportHelper.CreateColumn( xmlDocument, "time", Resources.Str_TimeDate ) );

            int indexDay = 0;
            for ( int k = 1; k <= count; k++ )
            {
                XmlElement dayColumn = xmlDocument.CreateElement( "day" + k.ToString() );
                // Header day k is labelled with the begin date plus k-1 days.
                dayColumn.SetAttribute( "text", beginDatePicker.Value.AddDays( indexDay ).ToShortDateString() );

                headerDataNode.AppendChild( dayColumn );
                indexDay++;
            }

            headerDataNode.AppendChild( ReportHelper.CreateColumn( xmlDocument, "translation-count", Resources.Str_TranslationCount ) );
            headerDataNode.AppendChild( ReportHelper.CreateColumn( xmlDocument, "translation-price", Resources.Str_TranslationPrice ) );
            headerDataNode.AppendChild( ReportHelper.CreateColumn( xmlDocument, "total", Resources.Str_Total ) );
            
            reportDataNode.AppendChild( headerDataNode );

            decimal summary = 0;
            List<GridBlockType> blockTypes = new List<GridBlockType>();
            
            if( advertCheckBox.Checked ) {
                blockTypes.Add(GridBlockType.Advertisement);
            }
            if( newsCheckBox.Checked ) {
                blockTypes.Add(GridBlockType.News);
            }
            if( musicCheckBox.Checked ) {
                blockTypes.Add(GridBlockType.Music);
            }
            if( programCheckBox.Checked ) {
                blockTypes.Add(GridBlockType.Show);
            }
            if(blockCheckBox.Checked) {
                blockTypes.Add(GridBlockType.Undefined);
            }



            // Both bounds are inclusive when compared with a block's DayOffset below.
            TimeSpan begTime = new TimeSpan(begHourComboBox.SelectedIndex,begMinComboBox.SelectedIndex,0);
            TimeSpan endTime = new TimeSpan(endHourComboBox.SelectedIndex,endMinComboBox.SelectedIndex,0);

            if( mediaGridView.Rows.Count > 0 )
            {
                int defaultStaticSpotDuration =
                    MediaPlanUtils.GetStaticBlockValue(mediaGridView.MediaPlan.Network.Id, new List<StaticBlock>(component.Settings.StaticSpotsInBlock.ToArray()));
                
                for( int j = 0; j < mediaGridView.Rows.Count; j++ )
                {
                    // The time cell strips whole days from To. For example, a row from 23:30 to
                    // 1.00:00:00 is shown as "23:30:00 - 00:00:00".
                    headerDataNode = xmlDocument.CreateNode(XmlNodeType.Element, "row", ReportHelper.Urn);
                    headerDataNode.AppendChild( ReportHelper.CreateColumn(xmlDocument, "time", 
                                        mediaGridView.Rows[j].From.ToString() + " - " + (mediaGridView.Rows[j].To - new TimeSpan(mediaGridView.Rows[j].To.Days,0,0,0)).ToString() ) );

                    // The first non-empty block among the shown columns decides whether the whole
                    // row is filtered out. A row whose shown columns hold no block produces no row
                    // element at all.
                    GridBlock gridBlock = mediaGridView.GetBlock( 0, j );

                    if( gridBlock == null)
                    {
                        for( int k = 1; k < count; k++ )
                        {
                            gridBlock = mediaGridView.GetBlock( k, j );
                            if( gridBlock != null)
                                break;
                        }
                    }
                        
                    if(gridBlock == null)
                        continue;

                    if( !blockTypes.Contains(gridBlock.Type) || gridBlock.DayOffset < begTime || gridBlock.DayOffset > endTime) // skip the block if it is not !!!WANTED!!! block-type or not in time interval
                        continue;

                    int cdays = 0;
                    GridBlockType blockTypes1 = GridBlockType.Undefined;

                    for (int i = 1; i <= count; i++)
                    {
                        if (cdays < countOfDays)
                        {
                            int advertisesCount = 0;
                            gridBlock = mediaGridView.GetBlock(i - 1, j);
                            IList<Phonogram> phons = null;
                            if (gridBlock == null)
                                advertisesCount = 0;            
                            else
                            {
                                // Only phonograms whose media plan carries the selected schedule
                                // are counted for the day.
                                phons = (new List<Phonogram>(mediaGridView.GetPhonograms(gridBlock, true)))
                                    .FindAll(delegate(Phonogram ph) { return ph.MediaPlan.ScheduleExists(selectedSchedule.Id); });

                                advertisesCount = phons.Count;
                            }


                            XmlElement dayColumn = xmlDocument.CreateElement("day" + i.ToString());
                            
                            dayColumn.SetAttribute("count", advertisesCount.ToString());
                            
                            // The free time is the block duration less the counted phonograms.
                            // Then the block RunTime is taken off when the static-spots setting is
                            // on, and the network's default static-spot value is always taken off.
                            int releasedDuration = gridBlock == null ? 0 : mediaGridView.GetPhonogramsDuration(phons,false);
                            int freeDuration = ( gridBlock == null ? 0 : gridBlock.Duration ) - releasedDuration;

                            if (gridBlock != null && component.Settings.UseStaticSpotsInBlockCheck)
                            {
                                releasedDuration += gridBlock.RunTime;
                                freeDuration -= gridBlock.RunTime;
                            }

                            releasedDuration += defaultStaticSpotDuration;
                            freeDuration -= defaultStaticSpotDuration;

                            if( freeSecondsInfoCheck.Checked )
                            {
                                // Durations are divided by 1000 to give seconds. Convert.ToInt32
                                // rounds half to even, so 2500 becomes 2 and 3500 becomes 4.
                                int freeSecondsCount = System.Convert.ToInt32(freeDuration / 1000d);
                                dayColumn.SetAttribute( "text", freeSecondsCount.ToString() );
                            }

                            // is wanted block it the "Vorspann" of the mediaplan?
                            PhonogramReference phRef = null;
                            if (gridBlock != null)
                            {
                                // Marks the day when any reference in the whole block, not just
                                // the counted phonograms, has version 1 and the FirstInBlock
                                // placement for the selected schedule.
                                phRef = gridBlock.Phonograms.FindReference(delegate(PhonogramReference pr)
                                    { return pr.ContainsParam(selectedSchedule.Id) && pr.Version == 1 &&
                                            pr[selectedSchedule.Id].Placement == TrailerPlacementMethod.FirstInBlock; });
                            }
                            dayColumn.SetAttribute("is_first_place", phRef != null ? "1" : "0");

                            headerDataNode.AppendChild( dayColumn );

                            // After the loop, this holds the type of the last non-empty block in
                            // the row. It goes out as the enum's integer value in block_type, a
                            // column the header row does not have.
                            if(gridBlock != null)
                                blockTypes1 = gridBlock.Type;

                            indexDay++;
                        }
                        
                    }

                    decimal svar = 0;

                    // The empty catch keeps 0 for any failure, whether GetRowSummary throws or the
                    // text does not parse as a decimal in the current culture.
                    try
                    {
                        svar = decimal.Parse( mediaGridView.GetRowSummary( j ).Count );
                    }catch{}

                    decimal sp = 0;

                    try
                    {
                        sp = decimal.Parse( mediaGridView.GetRowSummary( j ).Price );
                    }
                    catch{}


                    headerDataNode.AppendChild(ReportHelper.CreateColumn(xmlDocument,"block_type",System.Convert.ToInt32(blockTypes1).ToString()));
                    headerDataNode.AppendChild(ReportHelper.CreateColumn(xmlDocument, "translation-count", svar.ToString()));

                    // The average price per placement is the total over the count, for example
                    // 1500 / 3 = 500. A dash stands in when the count is 0, which avoids dividing
                    // by zero.
                    if(svar == 0)
                        headerDataNode.AppendChild(ReportHelper.CreateColumn(xmlDocument, "translation-price", "-"));
                    else
                        headerDataNode.AppendChild(ReportHelper.CreateColumn(xmlDocument, "translation-price", (sp / svar).ToString()));

                    headerDataNode.AppendChild( ReportHelper.CreateColumn(xmlDocument, "total", sp.ToString()) );

                    reportDataNode.AppendChild( headerDataNode );

                    summary += sp;
                }
            }

            return new Dictionary<string, XmlDocument>
			{
				{ String.Empty, xmlDocument }
			};
        }

        /// <summary>
        /// The report takes its name from the form's caption.
        /// </summary>
        public string ReportName
        {
            get { return Text; }
        }

        #endregion

        #region ISeriesTemplate Members

        /// <summary>
        /// Always throws.
        /// </summary>
        public Phonogram GetPhonogram( int number )
        {
            throw new Exception( "The method or operation is not implemented." );
        }

        #endregion

        #region ISeriesTemplate Members

        /// <summary>
        /// Passes the call on to tariffication with false as the second argument. This needs
        /// tariffication to have been created, either by SeletedMediaGridView or by Load in
        /// network-picking mode.
        /// </summary>
        public decimal GetBlockPureCost(GridBlock block)
        {
            return tariffication.GetBlockPureCost(block, false);
        }

        #endregion

        /// <summary>
        /// Checks run in this order: begin after end, then (mode 1 only) the range against the base
        /// bounds, then the network and schedule choice. Any failed check returns without setting
        /// DialogResult, so the dialog stays open.
        /// </summary>
        private void acceptButton_Click( object sender, EventArgs e )
        {
            if ( beginDatePicker.Value.Date > endDatePicker.Value )
            {
                eP.SetError( beginDatePicker, Resources.Str_DatesPeriodIsIncorrect );
                return;
            }
            if ( BaseBeginDate != null && BaseEndDate != null && 
                ( beginDatePicker.Value.Date < (DateTime)BaseBeginDate || endDatePicker.Value.Date > (DateTime)BaseEndDate ) )
            {
                eP.SetError( endDatePicker, Resources.Str_DatesPeriodForSheduleIsIncorrect );
                return;
            }


            if ( mode != 1 )
            {
                // A missing network returns with no message. A missing schedule shows one.
                Network network = (Network)networksСomboBox.SelectedItem;
                Schedule schedule = (Schedule)schedulesComboBox.SelectedItem;

                if( network == null )
                {
                    return;
                }

                if( schedule == null )
                {
                    MessageBox.Show( Resources.Str_ReportNotFormed_ChooseFrequency );
                    return;
                }

                List<MediaPlan> mediaPlans = component.DataAccessor.GetMediaPlans( network, schedule );



                // When no plan is linked directly to the schedule, every plan for the network is
                // loaded through Schedule(-1). Those whose ScheduleItems include the schedule are
                // kept, and the first one is given the schedule.
                if( mediaPlans.Count == 0 )
                {
                    List<MediaPlan> allNetworkMediaPlans = component.DataAccessor.GetMediaPlans( network, new Schedule( -1 ) ); // all freauencies medaplans
                    foreach( MediaPlan mediaPlan in allNetworkMediaPlans )
                    {
                        if( mediaPlan.ScheduleItems.Contains( schedule ) )
                        {
                            mediaPlans.Add( mediaPlan );
                        }
                    }

                    if( mediaPlans.Count > 0 )
                    {
                        mediaPlans[0].Schedule = schedule;
                    }
                }

                if( mediaPlans.Count == 0 )
                {
                    MessageBox.Show( Resources.Str_ReportNotFormed_MediaplanMissedOnThisFrequency );
                    return;
                }

                MediaGrid grid = component.GetMediaGrid( network );
                // Only the first matching plan is used. The view covers the picked dates and is
                // limited to version 1.
                mediaGridView = MediaGridView.Build( grid, mediaPlans[0], this,
                    beginDatePicker.Value, endDatePicker.Value );
                mediaGridView.MediaGridViewType = MediaGridView.MediaGridType.MediaplanGrid;
                mediaGridView.SetVersionRange(1, 1);
                tariffication.Schedule = schedule;
                tariffication.MediaPlan = mediaGridView.MediaPlan;
                tariffication.MediaGridView = mediaGridView;
            }
            // Setting DialogResult closes a form shown modally with ShowDialog.
            eP.SetError( endDatePicker, String.Empty );
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// In mode 1 the network and schedule controls are hidden because the grid view is already
        /// fixed. Otherwise the networks are bound, and OK is disabled when there are none.
        /// </summary>
        private void ScheduleReportForm_Load( object sender, EventArgs e )
        {
            if ( mode != 1 )
            {
                tariffication = new Tariffication( component );
                List<Network> networks = component.DataAccessor.GetNetworks();
                networksСomboBox.DataSource = networks;
                networksСomboBox.ValueMember = "Id";
                networksСomboBox.DisplayMember = "Name";
                
                acceptButton.Enabled = acceptButton.Enabled && networks != null && networks.Count > 0;

            }
            else
            {
                NetworkLabel.Visible = false;
                networksСomboBox.Visible = false;
                schedulesComboBox.Visible = false;
                frequencyLabel.Visible = false;
            }

            // Runs the date check once on the initial picker values. The handler ignores its
            // arguments, so nulls are fine.
            beginDatePicker_ValueChanged(null, null);
        }

        /// <summary>
        /// Only the date parts are compared. eP.Clear removes every error on the form, including
        /// one set earlier by acceptButton_Click.
        /// </summary>
        private void beginDatePicker_ValueChanged( object sender, EventArgs e )
        {
            if ( beginDatePicker.Value.Date > endDatePicker.Value.Date )
            {
                eP.SetError( beginDatePicker, Resources.Str_DatesPeriodIsIncorrect );
                return;
            }
            eP.Clear();
        }

        private void endDatePicker_ValueChanged( object sender, EventArgs e )
        {
            if ( beginDatePicker.Value.Date > endDatePicker.Value.Date )
            {
                eP.SetError( endDatePicker, Resources.Str_DatesPeriodIsIncorrect );
                return;
            }
            eP.Clear();
        }

        /// <summary>
        /// Sets the pickers without touching the base bounds that mode 1 checks against.
        /// </summary>
        internal void SelectPeriod( DateTime from, DateTime to )
        {
            endDatePicker.Value = to;
            beginDatePicker.Value = from;
        }

        /// <summary>
        /// Writes the field directly rather than through SelectedSchedule, so changing the combo
        /// does not set its selection a second time.
        /// </summary>
        private void schedulesComboBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            selectedSchedule = schedulesComboBox.SelectedItem == null ? null : (Schedule)schedulesComboBox.SelectedItem;
        }

        public Schedule SelectedSchedule
        {
            get { return selectedSchedule; }
            set 
            {
                // The setter returns early on the same reference and pushes any new value into the
                // combo.
                if( selectedSchedule == value ) return;
                selectedSchedule = value;
                if( schedulesComboBox!=null) schedulesComboBox.SelectedItem = value;
            }
        }

        /// <summary>
        /// Reloads the schedules for the chosen network. The schedule combo and OK are enabled only
        /// when that list is non-empty. With no selection, the earlier list stays.
        /// </summary>
        private void OnNetworkChanged(object sender, EventArgs e)
        {
            Network network = networksСomboBox.SelectedItem == null ? null : (Network)networksСomboBox.SelectedItem;
            if( network == null )
            {
                return;
            }

            List<Schedule> schedulesList = component.DataAccessor.GetSchedulesByNetwork( network );
            schedulesComboBox.Enabled = acceptButton.Enabled = schedulesList != null && schedulesList.Count > 0;

            schedulesComboBox.DataSource = schedulesList;
            schedulesComboBox.ValueMember = "Id";
            schedulesComboBox.DisplayMember = "Name";
            schedulesComboBox.SelectedItem = 0;
        }

        /// <summary>
        /// Explicit interface member that returns the result of Form.ShowDialog.
        /// </summary>
        DialogResult IDialogReportParams.ShowDialog()
        {
            return ShowDialog();
        }
    }
}
