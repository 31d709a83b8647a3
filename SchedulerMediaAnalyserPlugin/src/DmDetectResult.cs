/*
 * Collects the defects reported during a sample check and writes the outcome onto the checked
 * media element. SaveResult walks or creates the DbReflection/AudioCheck node path and stores
 * ModifyFT, a pass/fail flag and a text log. It then empties the list and the builder, so the same
 * instance can serve the next element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Solrovan;
using Solrovan.SolrovanMedia;
using Solrovan.Sys;

namespace SchedulerMediaAnalyser.Plugin
{
    class DmDetectResult : IDmSampleDetectResult
    {
        private List<IDmSampleDetectDefect> _defectsList = new List<IDmSampleDetectDefect>();
        private StringBuilder _stringBuilder = new StringBuilder();

        /// <summary>
        /// Log messages are discarded; only defects reach the saved log.
        /// </summary>
        public void AddLog(string description)
        {
        }

        public void DefectDetected(IDmSampleDetectDefect defect)
        {
            _defectsList.Add(defect);
        }

        public void SaveResult(IMediaElem media)
        {
            {
                // проверка ПК: запись результатов в корень DB-рефлексии
                IValueContainer currentNode = (IValueContainer)media;
                // Missing nodes along the path are created, so after the loop currentNode is the
                // AudioCheck node.
                foreach (var path in ConstantsLib._audioCheckPath)
                {
                    var nextNode = currentNode.FindNode(path);
                    if (nextNode == null)
                    {
                        nextNode = currentNode.CreateNode(path, string.Empty);
                    }
                    currentNode = nextNode;
                }

                // Storing ModifyFT lets Helper treat the result as stale once the file's time
                // differs.
                currentNode.SetValue(ConstantsLib._modifyFTProperty, media.ModifyFT);

                // проверим результат проверки 
                var hasDefect = _defectsList.Any(o => o.Result == EDmSampleDetectResult.Defect);
                // Stored as 1 for pass and 0 for fail; only Defect-level defects make it fail, so
                // an empty list passes.
                currentNode.SetValue(ConstantsLib._resultProperty, System.Convert.ToInt32(!hasDefect));

                // запишем дефекты
                foreach (var defect in _defectsList)
                {
                    // Each defect adds a line that starts with a line break, e.g. "[Defect] Click
                    // Position: 10 Duration: 2", so the log begins with an empty line.
                    _stringBuilder.AppendFormat("\r\n[{0}] {1} Position: {2} Duration: {3}", defect.Result.ToString(), defect.Description, defect.Position, defect.Duration);
                }
                _defectsList.Clear();
                currentNode.SetValue(ConstantsLib._logProperty, _stringBuilder.ToString());

                DebugLog.DoDbgLog(typeof(SchedulerMediaAnalyser).Name, "ControlWasFinished", string.Format("DbId: {0} ModifyFT: {1} FileName: {2} HasDefect: {3} {4}", media.DbId, media.ModifyFT, media.FileName, hasDefect, _stringBuilder.ToString()));
                _stringBuilder.Clear();
            }
        }
    }
}
