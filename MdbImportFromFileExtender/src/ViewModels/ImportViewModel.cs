/*
 * Backs the import screen: it fills the choice lists (file types, encodings, media properties
 * including user attributes read through _attribDb, and media types) and keeps an ordered list of
 * column-to-property mappings. It turns the chosen Excel or CSV file into rows through
 * DocumentHelper. Mappings and options are stored as presets under
 * BaseDirectory\SYSTEM\ImportToMdb; the constructor reloads the last one and SaveLastPreset writes
 * it again. ParseFile returns null to tell callers such as Preview and the start handler to stop,
 * and Preview shows the mapped rows as a DataView. FinishImportViewModel receives this instance,
 * and views reach it through FinishViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Text;
using System.Linq;
using System.IO;
using MdbImportFromFileExtender.Model;
using Solrovan;
using System.Data;
using MdbImportFromFileExtender.Properties;
using System.Windows;
using Solrovan.Sys;
using System.Windows.Threading;
using MdbImportFromFileExtender.Views;

namespace MdbImportFromFileExtender.ViewModels
{

    public class ImportViewModel : ViewModelBase
    {
        private string _pathToFile;
        /// <summary>
        /// Created in the constructor before PrepareCollections, which reads user attributes
        /// through it.
        /// </summary>
        public readonly MdbImportFromFileExtender.Model.AttribDb _attribDb;
        private readonly FinishImportViewModel _finishViewModel;
        /// <summary>
        /// Assigned from outside by the hosting control and window; the indication window queues
        /// the import start on it.
        /// </summary>
        public Dispatcher _parentDispatcher;
        private bool _isButtonStartEnabled = true;
        private AttributesMap _selectedAttribute;
        /// <summary>
        /// Folder name under BaseDirectory\SYSTEM that holds both reports and presets.
        /// </summary>
        private string _dirForSave = "ImportToMdb";
        /// <summary>
        /// File name of the preset that is saved when the window closes and loaded at start-up.
        /// </summary>
        private string _lastPresetName = "_lastPreset.imp";
        public MdbImportWindow _parentWindow;

        public FinishImportViewModel FinishViewModel
        {
            get { return _finishViewModel; }
        }

        public bool IsButtonStartEnabled
        {
            get { return _isButtonStartEnabled; }
            set
            {
                _isButtonStartEnabled = value;
                OnPropertyChanged("IsButtonStartEnabled");
            }
        }

        public ICommand OpenFileCommand { get; private set; }
        public string SelectedFileType { get; set; }
        public EncodingInfo SelectedEncoding { get; set; }
        public string Separator { get; set; }

        /// <summary>
        /// The steps run in a fixed order. The database wrapper must exist before
        /// PrepareCollections lists user attributes. The lists must be filled and the defaults set
        /// before LoadLastPreset looks up saved values in them, so a stored preset overrides the
        /// defaults. An exception stops the remaining steps and is only logged, so later members
        /// such as the commands may stay null.
        /// </summary>
        public ImportViewModel()
        {
            try
            {
                string connStr = GetConnectionString();
                _attribDb = new MdbImportFromFileExtender.Model.AttribDb(connStr);

                PrepareCollections();
                _finishViewModel = new FinishImportViewModel(this);

                // Picks the encoding whose code page equals the system default; the result is null
                // if none of the listed encodings matches.
                SelectedEncoding = AllEncodings.FirstOrDefault(c => c.CodePage == System.Text.Encoding.Default.CodePage);
                Separator = ";";
                SelectedFileType = "Excel";

                OpenFileCommand = new RelayCommand(obj => OpenFile(null));
                SavePresetCommand = new RelayCommand(obj => SavePreset());
                LoadPresetCommand = new RelayCommand(obj => LoadPreset());
                AddColumnCommand = new RelayCommand(obj => AddColumn());
                RemoveColumnCommand = new RelayCommand(obj => RemoveColumn());

                PrepareFolder();
                LoadLastPreset();

            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("MdbImportFromFileExtender: initialize error ImportViewModel", ex);
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the engine can't supply an ADO.NET connection
        /// string; the error is logged.
        /// </summary>
        private string GetConnectionString()
        {
            try
            {
                return MdbEngine.GetDbConnectionString(DB_STR_TYPE.DB_STR_TYPE_ADO_NET);
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("MdbImportFromFileExtender: initialize error ImportViewModel", ex);
                return null;
            }

        }

        private void PrepareCollections()
        {
            FileTypes = new System.Collections.Generic.List<string>() { "Excel", "Csv" };
            AllEncodings = Encoding.GetEncodings().ToList();
            // Sorted by display name so the list is shown alphabetically.
            AllEncodings.Sort((x, y) => string.Compare(x.DisplayName, y.DisplayName));

            AllMediaProperties = GetAllProperties();
            AllMediaProperties.Sort((x, y) => string.Compare(x.PropertyName, y.PropertyName));
            // Keeps every MediaType value except the one named MT_UNDEFINED; the start handler
            // refuses to import while DefaultMediaType is still MT_UNDEFINED.
            var mediaTypes = System.Enum.GetValues(typeof(MediaType)).Cast<MediaType>()
                .Select(c => c).Where(c => c.ToString() != "MT_UNDEFINED").ToList();
            MediaTypes = new System.Collections.Generic.Dictionary<string, MediaType>();
            foreach (var mediaType in mediaTypes)
            {
                // Keyed by description text, so if two values share a description the later one
                // replaces the earlier.
                MediaTypes[MdbImportFromFileExtender.Model.TypesHelper.GetDescription(mediaType, true)] = mediaType;
            }
        }

        /// <summary>
        /// Writes the report as UTF-8 with a byte order mark into the preset folder and names the
        /// file by the current time. For example, a report written at 14:05:09 becomes
        /// ImportFileToMdB_Report_14-05-09.txt, and File.WriteAllText replaces any existing file of
        /// that name. Failures are logged, not thrown.
        /// </summary>
        public void WriteReport(StringBuilder sbReport)
        {
            try
            {
                PrepareFolder();
                string dirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
                dirPath = Path.Combine(dirPath, _dirForSave);
                DirectoryInfo info = new DirectoryInfo(dirPath);
                string fileName = string.Format("ImportFileToMdB_Report_{0}.txt", DateTime.Now.ToString("HH-mm-ss"));
                string path = Path.Combine(info.FullName, fileName);
                File.WriteAllText(path, sbReport.ToString(),new UTF8Encoding(true));
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("MdbImportFromFileExtender: initialize error ImportViewModel", ex);
            }
        }

        /// <summary>
        /// Creates the SYSTEM\ImportToMdb folder under the application base directory when the
        /// existence check fails; DirectoryInfo.Create does nothing if the folder is already there.
        /// </summary>
        private void PrepareFolder()
        {
            string dirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
            dirPath = Path.Combine(dirPath, _dirForSave);
            DirectoryInfo info = new DirectoryInfo(dirPath);
            if (!Directory.Exists(info.Name))
            {
                info.Create();
            }
        }

        /// <summary>
        /// Does nothing when no last preset file exists, leaving the constructor defaults in place.
        /// </summary>
        public void LoadLastPreset()
        {
            string dirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
            dirPath = Path.Combine(dirPath, _dirForSave);
            DirectoryInfo info = new DirectoryInfo(dirPath);
            string path = Path.Combine(info.FullName, _lastPresetName);
            if (File.Exists(path))
            {
                LoadPreset(path);
            }
        }

        public void SaveLastPreset()
        {
            try
            {
                PrepareFolder();
                string dirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM");
                dirPath = Path.Combine(dirPath, _dirForSave);
                DirectoryInfo info = new DirectoryInfo(dirPath);
                string path = Path.Combine(info.FullName, _lastPresetName);
                SavePreset(path);
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("MdbImportFromFileExtender: initialize error ImportViewModel", ex);
            }

        }

        /// <summary>
        /// Replaces the current mappings and options with those in the preset file. A mapping is
        /// kept only if its property name still exists in AllMediaProperties, so a preset naming a
        /// removed user attribute loses that column. Kept mappings retain their saved IndexOfColumn
        /// rather than being renumbered.
        /// </summary>
        private void LoadPreset(string path)
        {
            try
            {
                Preset preset = Preset.Deserialize(path);
                if (preset != null)
                {
                    AttributesMapCollection.Clear();
                    if (preset.AttributesMapObservable != null)
                    {
                        foreach (var attrFromPreset in preset.AttributesMapObservable)
                        {
                            var mediaProperty = AllMediaProperties.FirstOrDefault(c => c.PropertyName == attrFromPreset.MElemProperty.PropertyName);
                            if (mediaProperty != null)
                            {
                                AttributesMapCollection.Add(new AttributesMap(this, mediaProperty) { IndexOfColumn = attrFromPreset.IndexOfColumn });
                            }
                        }
                    }
                    // These are plain auto-properties without notification, so each assignment is
                    // followed by an explicit OnPropertyChanged for the bound controls.
                    CreateNewIfNeed = preset.CreateNewIfNeed;
                    OnPropertyChanged("CreateNewIfNeed");
                    IgnoreFirstRow = preset.IgnoreFirstRow;
                    OnPropertyChanged("IgnoreFirstRow");
                    DefaultMediaType = preset.DefaultMediaTime;
                    OnPropertyChanged("DefaultMediaType");
                    // Each lookup yields null when the preset's code page or file type isn't in
                    // the lists.
                    SelectedEncoding = AllEncodings.FirstOrDefault(c => c.CodePage == preset.EncodingCodepage);
                    OnPropertyChanged("SelectedEncoding");
                    SelectedFileType = FileTypes.FirstOrDefault(c => c == preset.DefaultFileType);
                    OnPropertyChanged("SelectedFileType");
                    Separator = preset.DefaultSeparator;
                    OnPropertyChanged("Separator");
                    PathToFile = preset.DefaultFilePath;
                    OnPropertyChanged("Separator");
                }
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("MdbImportFromFileExtender: initialize error ImportViewModel", ex);

            }

        }

        private void LoadPreset()
        {
            Microsoft.Win32.OpenFileDialog openFile = new Microsoft.Win32.OpenFileDialog();
            openFile.Filter = "Import files preset (*.imp)|*.imp";
            openFile.Multiselect = false;
            var res = openFile.ShowDialog();
            if (res.HasValue && res.Value)
            {
                LoadPreset(openFile.FileName);
            }
        }

        private void SavePreset()
        {
            Microsoft.Win32.SaveFileDialog saveFile = new Microsoft.Win32.SaveFileDialog();
            saveFile.Filter = "Import files preset (*.imp)|*.imp";
            var res = saveFile.ShowDialog();
            if (res.HasValue && res.Value)
            {
                SavePreset(saveFile.FileName);
            }
        }

        /// <summary>
        /// Captures the current mappings and options into a Preset and serializes it;
        /// SelectedEncoding must be set, because its CodePage is read.
        /// </summary>
        public void SavePreset(string path)
        {
            Preset preset = new Preset();
            preset.SetValues(AttributesMapCollection, CreateNewIfNeed, IgnoreFirstRow, DefaultMediaType, SelectedEncoding.CodePage,
                SelectedFileType, Separator, PathToFile);
            preset.Serialize(path);
        }

        /// <summary>
        /// Mappings set to the &lt;&lt; Skipping &gt;&gt; placeholder produce no output column; the
        /// query is evaluated again on each enumeration.
        /// </summary>
        public IEnumerable<AttributesMap> GetVisibleColumns()
        {
            return AttributesMapCollection.Where(c => c.MElemProperty.PropertyName != "<< Skipping >>");
        }

        /// <summary>
        /// After removal the remaining mappings are renumbered; for example, removing the middle
        /// one of three leaves indices 0 and 1.
        /// </summary>
        private void RemoveColumn()
        {
            if (SelectedAttribute != null)
            {
                AttributesMapCollection.Remove(SelectedAttribute);
            }
            OrderAttributes();
        }

        /// <summary>
        /// Inserts a new mapping after the selected one, or at the end when nothing is selected;
        /// with an empty list ind is -1, so the insert lands at 0. The new mapping uses the first
        /// entry of the sorted property list. Renumbering shifts later mappings: with three
        /// mappings and the second selected, the new one gets index 2 and the old third becomes 3.
        /// </summary>
        private void AddColumn()
        {
            int ind = AttributesMapCollection.Count - 1;
            if (SelectedAttribute != null)
            {
                ind = AttributesMapCollection.IndexOf(SelectedAttribute);
            }
            AttributesMapCollection.Insert(ind + 1, new AttributesMap(this, AllMediaProperties[0]));
            OrderAttributes();
        }

        /// <summary>
        /// Makes each mapping's IndexOfColumn equal to its list position, so position decides which
        /// source column it reads; this overwrites indices loaded from a preset.
        /// </summary>
        private void OrderAttributes()
        {
            for (int i = 0; i < AttributesMapCollection.Count; i++)
            {
                AttributesMapCollection[i].IndexOfColumn = i;
            }
        }

        /// <summary>
        /// The dialog filter follows SelectedFileType; PathToFile changes only when the user
        /// confirms a file.
        /// </summary>
        private void OpenFile(object parameter)
        {
            Microsoft.Win32.OpenFileDialog openFile = new Microsoft.Win32.OpenFileDialog();
            openFile.Multiselect = false;
            switch (SelectedFileType)
            {
                case "Excel":
                    openFile.Filter = "Excel files (*.xlsx)|*.xlsx";
                    break;
                case "Csv":
                    openFile.Filter = "Csv files (*.csv)|*.csv";
                    break;
            }

            var res = openFile.ShowDialog();
            if (res.HasValue && res.Value)
            {
                PathToFile = openFile.FileName;
            }
        }

        /// <summary>
        /// Returns null when SelectedFileType matches neither case, or when a CSV import has no
        /// separator; callers treat null as abort. Only the first character of Separator is passed,
        /// so "||" splits on '|'.
        /// </summary>
        public System.Collections.Generic.List<ParsedMediaRow> ParseFile()
        {

            System.Collections.Generic.List<ParsedMediaRow> rows = null;
            switch (SelectedFileType)
            {
                case "Excel":
                    rows = DocumentHelper.ParseXlsxFile(PathToFile);
                    break;
                case "Csv":
                    if (string.IsNullOrEmpty(Separator))
                    {
                        MessageBox.Show(Resources.msgNoSeparatorForCsv, Resources.msgErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return null;
                    }
                    rows = DocumentHelper.ParseCsvFile(PathToFile, Separator[0], SelectedEncoding.CodePage);
                    break;
            }

            return rows;
        }

        /// <summary>
        /// Starts from the properties exposed on IMediaElem, puts the &lt;&lt; Skipping &gt;&gt;
        /// placeholder at the front, then appends user attributes flagged IsUserAttribute. A user
        /// attribute whose name equals an existing entry isn't added, which also drops repeated
        /// names.
        /// </summary>
        public System.Collections.Generic.List<MediaElemProperty> GetAllProperties()
        {
            var allProperties = TypesHelper.GetAvailibleProperties(typeof(IMediaElem));
            allProperties.Insert(0,new MediaElemProperty() { PropertyName = "<< Skipping >>" });
      
            var userAttrs = _attribDb.GetUserAttributes();
            foreach (var attr in userAttrs)
            {
                if (allProperties.All(c => c.PropertyName != attr.Name))
                {
                    allProperties.Add(new MediaElemProperty() { PropertyName = attr.Name, IsUserAttribute = true });
                }
            }

            return allProperties;
        }

        /// <summary>
        /// Builds a DataTable with one column per visible mapping, named by its property, and one
        /// row per parsed row, skipping row 0 when IgnoreFirstRow is set. A repeated property name
        /// shows a message and stops before PreviewRows changes. With no mappings, PreviewRows
        /// keeps its previous value.
        /// </summary>
        public void Preview()
        {
            var rows = this.ParseFile();
            if (rows == null) return;

            DataTable table = new DataTable();
            if (this.AttributesMapCollection.Count > 0)
            {
                foreach (var attribute in this.GetVisibleColumns())
                {
                    if (table.Columns.Contains(attribute.MElemProperty.PropertyName))
                    {
                        MessageBox.Show(Resources.msgColumnsMustBeUnique);
                        return;
                    }

                    table.Columns.Add(new DataColumn(attribute.MElemProperty.PropertyName));
                }

                for (int i = 0; i < rows.Count; i++)
                {
                    if (IgnoreFirstRow && i == 0) continue;
                    ParsedMediaRow row = rows[i];
                    var newRow = table.NewRow();
                    foreach (var attribute in GetVisibleColumns())
                    {
                        // A row shorter than the mapping's index leaves that cell empty; for
                        // example, IndexOfColumn 3 on a row with two values stays DBNull.
                        if (attribute.IndexOfColumn < row.ValuesOfRow.Length)
                        {
                            newRow[attribute.MElemProperty.PropertyName] = row.ValuesOfRow[attribute.IndexOfColumn];
                        }

                    }
                    table.Rows.Add(newRow);
                }

                PreviewRows = table.DefaultView;
                OnPropertyChanged("PreviewRows");
            }
        }
        #region ComboboxItemsSource

        public System.Collections.Generic.List<EncodingInfo> AllEncodings { get; set; }
        public System.Collections.Generic.List<string> FileTypes { get; set; }

        #endregion


        #region Collections binds


        public string PathToFile
        {
            get => _pathToFile;
            set
            {
                _pathToFile = value;
                OnPropertyChanged("PathToFile");
            }
        }

        public System.Collections.Generic.Dictionary<string, MediaType> MediaTypes { get; private set; }

        public System.Collections.Generic.List<MediaElemProperty> AllMediaProperties { get; private set; }

        public ObservableCollection<AttributesMap> AttributesMapCollection
        {
            get
            {
                return _attributesMapCollection;
            }
        }

        public AttributesMap SelectedAttribute
        {
            get
            {
                return _selectedAttribute;
            }
            set
            {
                _selectedAttribute = value;
                OnPropertyChanged("SelectedAttribute");
            }
        }

        public MediaType DefaultMediaType { get; set; }


        public ICommand LoadPresetCommand { get; set; }
        public ICommand SavePresetCommand { get; set; }
        public bool IgnoreFirstRow { get; set; }
        public bool CreateNewIfNeed { get; set; }
        public ICommand AddColumnCommand { get; set; }
        public ICommand RemoveColumnCommand { get; set; }
        public System.Data.DataView PreviewRows { get; set; }


        /// <summary>
        /// Field initializers run before the constructor body, so the collection already exists
        /// when LoadLastPreset fills it.
        /// </summary>
        private ObservableCollection<AttributesMap> _attributesMapCollection = new ObservableCollection<AttributesMap>();
        #endregion


    }
}
