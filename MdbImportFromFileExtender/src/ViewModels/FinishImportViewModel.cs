/*
 * Imports a parsed file into the media database and reports on it. StartImport asks the
 * ImportViewModel to parse the file and maps each visible column to a property name. For every row
 * it then finds or creates a media element, fills in its values and saves it through
 * MdbEngine.MdbInsert. Progress is published through the Pbar properties, and each row's outcome
 * is added to a report that the ImportViewModel writes out at the end. StopImport raises
 * JobStopped and sets IsStopped, and the row loop checks that flag at the start of each row.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Text;
using Solrovan;
using Solrovan.Sys;
using MdbImportFromFileExtender.Model;

namespace MdbImportFromFileExtender.ViewModels
{
	public class FinishImportViewModel : ViewModelBase
	{
        public event EventHandler JobCompleted;

        public event EventHandler JobStopped;

        /// <summary>
        /// Set by StopImport and reset to false at the end of StartImport when a file was parsed,
        /// so the same instance can run another import.
        /// </summary>
        public bool IsStopped { get; set; }
		
		private readonly ImportViewModel _importViewModel;
				
		private	int _pbarValue;
		private int _pbarMinimum;
        /// <summary>
        /// StartImport puts the bar back to this same 0..1 range after every parsed run.
        /// </summary>
        private int _pbarMaximum = 1 ;
		
		public int PbarValue {
			get { return _pbarValue; }
			set { _pbarValue = value; OnPropertyChanged("PbarValue");}
		}

		public int PbarMinimum {
			get { return _pbarMinimum; }
			set { _pbarMinimum = value; OnPropertyChanged("PbarMinimum");}
		}

        public int PbarMaximum
        {
            get { return _pbarMaximum; }
            set { _pbarMaximum = value; OnPropertyChanged("PbarMaximum"); }
        }

        /// <summary>
        /// The row loop holds this lock while it handles each row, so other code that locks it
        /// waits until the current row is done.
        /// </summary>
        public object SyncImport = new object();
		
        public FinishImportViewModel(ImportViewModel importViewModel)
		{
         	_importViewModel = importViewModel;
		}

        /// <summary>
        /// The loop only sees the flag at the start of its next row, so the row in progress still
        /// finishes.
        /// </summary>
        public void StopImport() {
            if (JobStopped != null)
                JobStopped(this, null);
            IsStopped = true;
        }

        /// <summary>
        /// Returns the element that MdbInsert gives back, or null after writing an error line to
        /// the report. Callers count null as an insert error. The reported type is the import's
        /// default type, not mElem's own type.
        /// </summary>
        private IMediaElem CreateMediaElem(IMediaElem mElem, ref StringBuilder sbReport) {
            try {
                var newMediaElem = MdbEngine.MdbInsert(mElem);
                return newMediaElem;
            }
            catch (Exception) {
                sbReport.AppendLine(String.Format("Insert error: IdNumber={0}, Type:{1};", mElem.IdNumber, TypesHelper.GetLocalizedType(_importViewModel.DefaultMediaType)));
            }
            return null;
        }

        public void StartImport() {
            // A null result means there is nothing to import: the else branch raises JobStopped
            // instead of JobCompleted.
            List<ParsedMediaRow> parsedMediaRows = _importViewModel.ParseFile();

            var sbReport = new StringBuilder();

            sbReport.AppendLine(String.Format("Import starting: {0}", DateTime.Now.ToString()));
            sbReport.AppendLine(String.Format("File: {0}", _importViewModel.PathToFile));

            bool noFileToImport = parsedMediaRows == null;

            int insertCount = 0;
            int updateCount = 0;
            int insertErrorCount = 0;
            int skippedCount = 0;

            string jobCompleteStr = String.Empty;
            string statusForMessageBox = Properties.Resources.msgImportSuccess;

            if (parsedMediaRows != null) {
                PbarMinimum = 0;
                // PbarValue is set to the row index, so the last index must fill the bar: 10 rows
                // give a range of 0..9.
                PbarMaximum = parsedMediaRows.Count-1;
                PbarValue = 0;

                _importViewModel._attribDb.GetUserAttributes();

                //Словарь в котором хранится соответствие свойства (MEdia Element) и колонки записи
                Dictionary<string, Int32> propertyToIndex = new Dictionary<string, int>();
                // If two mappings share a PropertyName, the later one overwrites the earlier
                // index.
                foreach (var attribMap in _importViewModel.GetVisibleColumns()) {
                    //Если для какого-то свойства не определена колонка с его значением
                    //то в словаре для этого свойтва остается значение по умолчанию
                    //Его нельзя записать в выбранную пустую строку в списке для выбора колонок, 
                    //потому что для записи в словарь нагдежнее всего использовать свойство PropertyName класса MediaElemAttribs
                    propertyToIndex[attribMap.MElemProperty.PropertyName] = attribMap.IndexOfColumn;
                }

                try {
                    for (int i = 0; i < parsedMediaRows.Count; i++) {
                        lock (SyncImport) {
                            if (IsStopped) {
                                sbReport.AppendLine(String.Format("Import was aborted by user: {0}", DateTime.Now.ToString()));
                                break;
                            }

                            // The header row is skipped without being counted and without moving
                            // the progress bar.
                            if (_importViewModel.IgnoreFirstRow && i == 0)
                                continue;

                            ParsedMediaRow mediaRow = parsedMediaRows[i];

                            // GetMediaElem sets this by ref. True means a new element was created
                            // and is reported as "Created"; false means an existing one was found
                            // and is reported as "Updated".
                            bool updatedFlag = false;

                            //Ищем существующую запись для обновления
                            var mElem = mediaRow.GetMediaElem(propertyToIndex, _importViewModel.CreateNewIfNeed, _importViewModel.DefaultMediaType,
                                                              _importViewModel._attribDb, ref updatedFlag, ref sbReport);

                            //Запись для обновления найдена
                            if (mElem != null) {
                                //Билдим значения и надсатраиваем аттрибуты
                                mediaRow.SetValuesFrom(mElem, propertyToIndex, _importViewModel.DefaultMediaType, _importViewModel._attribDb);

                                //Сохраняем запись (обновляем)    
                                var newMediaElem = CreateMediaElem(mElem, ref sbReport);
                                // A failed save is counted as an insert error, and continue skips
                                // the progress update for this row.
                                if (newMediaElem == null) {
                                    insertErrorCount++;
                                    continue;
                                }

                                var versionMessage = String.Empty;
                                // The version text appears only when Version is non-null, for
                                // example "Version: 3,"; otherwise it is empty.
                                if (newMediaElem.Version != null)
                                    versionMessage = String.Format("Version: {0},", newMediaElem.Version);
                                if (!updatedFlag) {
                                    sbReport.AppendLine(String.Format("Updated: DbId={0}, {1} Type:{2}", newMediaElem.DbId, versionMessage, TypesHelper.GetLocalizedType(newMediaElem.Type)));
                                    updateCount++;
                                }
                                else {
                                    sbReport.AppendLine(String.Format("Created: DbId={0}, {1} Type:{2}", newMediaElem.DbId, versionMessage, TypesHelper.GetLocalizedType(newMediaElem.Type)));
                                    insertCount++;
                                }
                            }
                            //Записи не найдено. Строка пропускается.
                            else {
                                //Создаем новый элемент
                                var mElemForReport = MdbEngine.CreateNewMediaElem();

                                //Билдим значения и наполняем аттрибуты
                                mediaRow.SetValuesFrom(mElemForReport, propertyToIndex, _importViewModel.DefaultMediaType, _importViewModel._attribDb);
                                // The row is not saved. The element is filled only so the report
                                // can show its IdNumber.
                                sbReport.AppendLine(String.Format("Skipped: IdNumber={0}, Type:{1};", mElemForReport.IdNumber, TypesHelper.GetLocalizedType(_importViewModel.DefaultMediaType)));
                                skippedCount++;
                            }

                            PbarValue = i;
                        }
                    }

                    // This line is also reached after a stop ends the loop, but it is added to the
                    // report only when the run was not stopped.
                    jobCompleteStr = String.Format("Import successfully completed: {0}", DateTime.Now.ToString());
                }
                catch (Exception mainException) {
                    // Any exception ends the remaining rows. The counts gathered so far are still
                    // shown, with the error status.
                    sbReport.AppendLine(String.Format("Unknown error: {0}", mainException.ToString()));

                    jobCompleteStr = String.Format("Import completed with error: {0}", DateTime.Now.ToString());
                    statusForMessageBox = Properties.Resources.msgImportError;
                }

                // A stopped run has already raised JobStopped from StopImport, so JobCompleted is
                // skipped.
                if(!IsStopped)
                    if (JobCompleted != null)
                        JobCompleted(this, null);

                PbarMinimum = 0;
                PbarMaximum = 1;
                PbarValue = 0;

                // A stopped run shows no summary, and its report ends with the abort line.
                if (!noFileToImport && !IsStopped) {
                    sbReport.AppendLine(jobCompleteStr);

                    //Показываем уведомление о завершении импорта
                    var sbMessage = new StringBuilder();
                    sbMessage.AppendLine(statusForMessageBox);
                    sbMessage.AppendLine(String.Format("Skipped: {0}", skippedCount));
                    sbMessage.AppendLine(String.Format("Updated: {0}", updateCount));
                    sbMessage.AppendLine(String.Format("Created: {0}", insertCount));
                    sbMessage.AppendLine(String.Format("Insert error: {0}", insertErrorCount));
                    MessageBox.Show(sbMessage.ToString(), Properties.Resources.msgImportTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                }

                IsStopped = false;
            }
            else {
                // There was no parsed data, so the run ends as stopped.
                if(JobStopped != null)
                    JobStopped(this, null);
            }

            // The report is written in every case. After a null parse it holds only the start and
            // file lines.
            _importViewModel.WriteReport(sbReport);
        }
}
}
