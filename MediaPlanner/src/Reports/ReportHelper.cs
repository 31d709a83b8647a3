/*
 * Builds report output for the application by filling XML data documents and running them through
 * XSLT templates, or by handing media-plan reports to an external report processor. GenerateReport
 * checks the caller's permission, picks a stored template by type and optional name, and
 * dispatches on the template's processor type. The XSLT path gathers one XML document per table
 * key, chooses a file name for each, and transforms each one either inline or on a background task
 * that reports through the settings' progress object. The static helpers search and fill XML node
 * trees depth-first, and Combine wraps table data, header variables and the XML template into one
 * document per key.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using MediaPlanner.ObjectModel;
using System;
using Utils;
using Utils.Async;
using MediaPlanner.Properties;
using MediaPlanner.Forms;
using MediaPlanner.ReportProcessors;
using MediaPlanner.ReportProcessors.Managers;
using System.Threading.Tasks;
using System.Threading;
using Solrovan.Sys;

namespace MediaPlanner.Reports
{
    public class ReportHelper
    {
        /// <summary>The namespace of the report data that the XSLT templates read.</summary>
        public const string Urn = "urn:www.tract.ru:solrovan2:report-template";

        /// <summary>
        /// Searches depth-first and sets the text of only the first element named s, returning true
        /// once it has done so. A node's descendants are searched before the node itself, so a
        /// matching descendant wins over a matching ancestor. Returns false when no element in the
        /// list or its subtrees has that name.
        /// </summary>
        public static bool InsertElement(XmlNodeList list, string s, string value)
        {
            foreach (XmlNode node in list)
            {
                if (node.ChildNodes.Count > 0)
                {
                    var b = InsertElement(node.ChildNodes, s, value);
                    if (b)
                    {
                        return true;
                    }
                }
                if (node.Name == s)
                {
                    node.InnerText = value;
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Shows an InputValueForm captioned with the key and returns whatever its GetValue
        /// property yields.
        /// </summary>
        public static string GetByUser(string key)
        {
            var input = new InputValueForm {SetCaption = key};
            return input.GetValue;
        }

        /// <summary>
        /// Walks the whole tree, not just the first match, and adds every element named s to vars,
        /// keyed by its name attribute with its title attribute as the value.
        /// </summary>
        public static void GetVars(XmlNodeList list, string s, ref Dictionary<string, string> vars)
        {
            foreach (XmlNode node in list)
            {
                if (node.ChildNodes.Count > 0)
                {
                    GetVars(node.ChildNodes, s, ref vars);
                }
                if (node.Name == s)
                {
                    // Dictionary.Add throws ArgumentException when two matching elements share a
                    // name attribute, and the indexer lookup fails when either attribute is
                    // absent.
                    vars.Add(node.Attributes["name"].Value,node.Attributes["title"].Value);
                }
            }
        }

        /// <summary>
        /// Uses the same descendant-first order as InsertElement and returns the first element
        /// named s, or null when none exists.
        /// </summary>
        public static XmlNode FindElement(XmlNodeList list, string s)
        {
            foreach (XmlNode node in list)
            {
                if (node.ChildNodes.Count > 0)
                {
                    var b = FindElement(node.ChildNodes, s);
                    if (b != null)
                    {
                        return b;
                    }
                }
                if (node.Name == s)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Repeats the child nodes of the first element named p once per dictionary, filling each
        /// copy's elements from the dictionary's key/value pairs. FindElement must find p;
        /// otherwise findNode is null and the next lines throw.
        /// </summary>
        internal static void InsertRows(XmlNodeList xmlNodeList, string p, List<Dictionary<string,string>> tableValues)
        {
            var findNode = FindElement(xmlNodeList, p);
            var temp = new List<XmlNode>();
            foreach (XmlNode node in findNode.ChildNodes)
            {
                // Inserting each clone at index 0 stores the template children in reverse. For
                // children A, B, C, temp holds C, B, A.
                temp.Insert(0,node.Clone());
            }

            // New rows go before the first original child, so the original template children end
            // up after all generated rows. If p has no children, anchor is null and InsertBefore
            // appends at the end.
            var anchor = findNode.FirstChild;
            foreach (var dict in tableValues)
            {
                var row = findNode.OwnerDocument.CreateDocumentFragment();
                foreach (XmlNode x in temp)
                {
                    // Prepending the reversed list restores the original order. Prepending C, then
                    // B, then A yields A, B, C.
                    row.PrependChild(x.CloneNode(true));
                }
                foreach (var keyValuePair in dict)
                {
                    // Each key fills only the first element of that name within the row copy, as
                    // InsertElement stops at its first match.
                    InsertElement(row.ChildNodes,keyValuePair.Key,keyValuePair.Value);
                }
                // Every row is inserted before the same anchor, so rows keep the order of
                // tableValues. Two dictionaries produce row1, row2, then the original children.
                findNode.InsertBefore(row, anchor);
                
            }
          
        }

        /// <summary>
        /// Produces one wrapper document per table key, holding that table's data, a header built
        /// from vars, and the XML template under templates/ehead. The wrapper is assembled as a
        /// string and parsed once at the end, so any malformed piece makes the InnerXml assignment
        /// throw.
        /// </summary>
        internal static Dictionary<string, XmlDocument> Combine(Dictionary<string, string> vars, XmlDocument xmlDocument, Dictionary<string, XmlDocument> tables)
        {
            var rx = new Regex("<\\?xml.*?\\?>");
            var results = new Dictionary<string, XmlDocument>();

            foreach (var key in tables.Keys)
            {
                XmlDocument document = tables[key];
                var doc = new XmlDocument();
                //тут мы формируем родительуску ноду документа в которое вставляем все - а затем через ни достаем все в  xls ехшел
                string newXml =
                       "<?xml version=\"1.0\" encoding=\"utf-8\" ?> <tractt:tract-data xmlns:tractt=\"urn:www.tract.ru:solrovan2:report-template\" xmlns=\"urn:www.tract.ru:solrovan2:report-template\">";
                if (document != null)
                {
                    // Only the inner XML of the table document's first child node is copied, not
                    // that node itself.
                    newXml += document.ChildNodes[0].InnerXml;
                }
                else
                {
                    // A null table still gets an empty report-data element, so the stylesheet sees
                    // the same structure for every key.
                    newXml += "<tractt:report-data>";
                    newXml += "</tractt:report-data>";
                }
                newXml += "<tractt:header>";
                foreach (var kv in vars)
                {
                    // Each variable becomes an element named by its key in the report namespace.
                    // The key must be a valid element name, and the value is spliced in as raw
                    // markup, so it is parsed as XML rather than escaped.
                    var value = "<" + kv.Key + " xmlns=\"urn:www.tract.ru:solrovan2:report-template\">" + kv.Value + "</" + kv.Key + ">";
                    newXml += value;
                    
                }
                newXml += "</tractt:header>";
                newXml +="<tractt:templates>";
                newXml += "<tractt:ehead>";
                string blackMagic = xmlDocument.DocumentElement != null ? xmlDocument.DocumentElement.OuterXml : xmlDocument.InnerXml; 
                // Removes any <?xml ...?> declaration, because a declaration in the middle of the
                // wrapper string cannot be parsed. The non-greedy pattern stops at the first "?>".
                blackMagic = rx.Replace(blackMagic, "");//блэк магия
                newXml += blackMagic;
                newXml +="</tractt:ehead>";
                newXml += "</tractt:templates>";
                newXml += "</tractt:tract-data>";
                // Parses the whole concatenated string; malformed content from any piece throws
                // XmlException here and no document is added for this key.
                doc.InnerXml = newXml;
                results.Add(key, doc);
            }
            return results;
        }

        /// <summary>
        /// Creates an element with no namespace and the given text. It is not attached to the
        /// document, so the caller must append it.
        /// </summary>
        public static XmlNode CreateColumn(XmlDocument doc, string key, string value)
        {
            XmlNode newNode = doc.CreateNode(XmlNodeType.Element, key, string.Empty);
            newNode.InnerText = value;
            return newNode;
        }

        /// <summary>
        /// Method for generating reports
        /// </summary>
        /// <param name="report_settings">Report Parameters</param>
        /// <returns>Is report was generating successful</returns>
        public static bool GenerateReport(ReportSettings report_settings)
        {
            // The report path produced by the overload below is discarded; only success or failure
            // is returned.
            string reportPath = string.Empty;
            return GenerateReport(report_settings, out reportPath);
        }

        /// <summary>
        /// Returns false without a message when permission is denied or the processor type is
        /// unknown. It logs an error when no template matches. report_path holds the generated file
        /// path on success.
        /// </summary>
        public static bool GenerateReport(ReportSettings report_settings, out string report_path)
        {
            report_path = string.Empty;

            // The busy cursor lasts for the whole generation and is released on every return path
            // when the using block exits.
            using (var cur = new HourGlassCursor())
            {
                // Bill-form requests need the bill-form right; every other report needs the
                // generate-report right, whether or not it is a media plan.
                if (report_settings.ReportParams is RequestOnAccountReportForm)
                {
                    if (!report_settings.CheckPermission(Solrovan.Sys.RIGHTS.ACC_MP_GENERATE_BILL_FORM))
                    {
                        return false;
                    }
                }
                else if (report_settings.ReportType == ReportTypes.MediaPlan)
                {
                    if (!report_settings.CheckPermission(Solrovan.Sys.RIGHTS.ACC_MP_GENERATE_REPORT))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!report_settings.CheckPermission(Solrovan.Sys.RIGHTS.ACC_MP_GENERATE_REPORT))
                    {
                        return false;
                    }
                }
                
                var allTemplates=report_settings.Component.DataAccessor.GetReportTemplates();
                // With no report name, the first template of the requested type is taken. With a
                // name, both type and name must match.
                ReportTemplate report_template = allTemplates.Find(repTemplate =>
                    string.IsNullOrEmpty(report_settings.ReportName) ? repTemplate.ReportType == report_settings.ReportType : 
                    repTemplate.ReportType == report_settings.ReportType && report_settings.ReportName == repTemplate.Name);

                if (report_template == null)
                {
                    report_settings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, "Report can`t find in DB");
                    return false;
                }

                // The template's active application decides the route. Only Xslt and External are
                // handled, and any other value returns false.
                var processor = report_template.ActiveApplication.ProcessorType;
                switch (processor)
                {
                    case ReportProcessorType.Xslt:
                        return GenerateXsltReport(report_settings, report_template, ref report_path);
                                
                    case ReportProcessorType.External:
                        return GenerateExternalProcessorReport(report_settings, report_template, ref report_path);

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Fills the XML data and runs the template's XSLT once per table key. It returns true once
        /// all files are written or all background transforms have been started, and false on
        /// permission dialog cancel, missing catalog, file-name cancel or any exception.
        /// </summary>
        private static bool GenerateXsltReport(ReportSettings reportSettings, ReportTemplate template, ref string reportPath)
        {
            string tempPath = Environment.GetEnvironmentVariable( "TEMP");
            if (tempPath[tempPath.Length - 1] == '\\')
                tempPath = tempPath.Substring(0, tempPath.Length - 1);

            // Templates
            var xmlDoc = new XmlDocument();
            // A template that fails to parse leaves the document empty and generation continues;
            // the report only stops when both template strings are empty.
            try
            {
                xmlDoc.LoadXml(template.ActiveApplication.XmlTemplate);
            }
            catch
            {
                
            }

            var xsltDoc = new XmlDocument();
            try
            {
                xsltDoc.LoadXml(template.ActiveApplication.XsltTemplate);
            }
            catch
            {
                // ignored
            }

            if (string.IsNullOrEmpty(template.ActiveApplication.XmlTemplate) && string.IsNullOrEmpty(template.ActiveApplication.XsltTemplate))
            {
                reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR,
                    string.Format("Generate report error. Can`t find Xslt or Xml handler for application: '{0}', report: '{1}'", template.ActiveApplication.ApplicationName,
                    template.Name));
                return false;
            }

            // Report receives the first-loaded XSLT document, while the transforms below use the
            // fresh copy loaded next.
            var myReport = new Report(xmlDoc, xsltDoc, reportSettings.ReportParams, reportSettings.ReportName);

            try
            {
                // Reloading inside this try means an XSLT template that does not parse is logged
                // and returns false here, before any output is written.
                xsltDoc = new XmlDocument();
                xsltDoc.LoadXml(template.ActiveApplication.XsltTemplate);
                // When the view is shown, the parameters are refreshed from the report.
                // Dialog-based parameters must be confirmed with OK, or the report is abandoned.
                if (reportSettings.ShowReportView)
                {
                    reportSettings.ReportParams.UpdateWindowParams(myReport);
                    if (reportSettings.ReportParams is IDialogReportParams)
                    {
                        if ((reportSettings.ReportParams as IDialogReportParams).ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Resources.Str_ReportCreateError);
                reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, e.StackTrace.ToString());
                return false;
            }

            try
            {
                Dictionary<string, XmlDocument> tables = null;
                // Period and custom reports take their tables directly from the parameter object.
                // Every other type is generated from the data accessor by Report.GenerateXml.
                if (reportSettings.ReportType == ReportTypes.OrdersForPeriod ||
                    reportSettings.ReportType == ReportTypes.PlaceForPeriod ||
                    reportSettings.ReportType == ReportTypes.PlaylistForPeriod ||
                    reportSettings.ReportType == ReportTypes.CustomReport)
                {
                    tables = reportSettings.ReportParams.GetTable();
                    foreach (var dataKey in tables.Keys)
                    {
                        var item = tables[dataKey];
                        if (item != null)
                        {
                            // Each non-null table gets an ehead element holding the XML template's
                            // root, appended to its first child node, so the stylesheet can read
                            // the template beside the data.
                            var firstChild = item.ChildNodes[0];
                            var newChild = item.CreateNode(XmlNodeType.Element, "ehead", "");
                            newChild.InnerXml = xmlDoc.DocumentElement != null ? xmlDoc.DocumentElement.OuterXml : xmlDoc.InnerXml;
                            firstChild.AppendChild(newChild);
                        }
                    }
                }
                else
                {
                    tables = myReport.GenerateXml(reportSettings.Component.DataAccessor);
                }


                // Excel writes .xls, Word writes .doc, and every other application type writes
                // .html.
                var outputFormat = "html";

                switch (template.ActiveApplication.ApplicationType)
                {
                    case ApplicationTypes.excel:
                        outputFormat = "xls";
                        break;
                    case ApplicationTypes.word:
                        outputFormat = "doc";
                        break;
                    case ApplicationTypes.iexplorer:
                        outputFormat = "html";
                        break;
                }

                // Saving requires a configured report catalog. Without one, an error is logged and
                // nothing is written.
                if (String.IsNullOrEmpty(reportSettings.Component.Settings.ReportCatalog))
                {
                    reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, "You can set the report save catalog");
                    return false;
                }

                    if (!Directory.Exists(reportSettings.Component.Settings.ReportCatalog))
                    {
                        Directory.CreateDirectory(reportSettings.Component.Settings.ReportCatalog);
                    }
                // Characters that are invalid in file names are replaced with '_' before the name
                // is used in any path.
                var reportName = PathSanitizer.SanitizeFilename(reportSettings.ReportParams.ReportName, '_');

                #region generate reports
                // Null table entries are skipped, so they produce no file.
                foreach (var key in tables.Keys)
                {
                    Action async = null;
                    XmlDocument xmlDoc2 = tables[key];
                    if (xmlDoc2 != null)
                    {
                        string output_filename = null;
                        // Divided reports get one file per key in the catalog, named with the key
                        // and a free sequence number, and are not auto-opened after the transform.
                        var isDived = reportSettings.ReportParams.IsDevided;
                        if (isDived)
                        {

                            // Probes candidate names until one does not exist. For name "Plan",
                            // key "Radio" and html, it tries Plan_Radio.html, then
                            // Plan_Radio.001.html, Plan_Radio.002.html and so on.
                            int ii = 0;
                            while (true)
                            {
                                if (ii == 0)
                                {
                                    output_filename =
                                        Path.Combine(
                                                reportSettings.Component.Settings.ReportCatalog,
                                                string.Format("{0}_{1}.{2}", reportName, key, outputFormat));
                                }
                                else
                                {
                                    // The D3 format pads the counter to three digits, so ii = 12
                                    // gives "012".
                                    output_filename =
                                        Path.Combine(
                                            reportSettings.Component.Settings.ReportCatalog,
                                            string.Format("{0}_{1}.{2:D3}.{3}", reportName, key, ii, outputFormat));
                                }
                                if (!File.Exists(output_filename))
                                {
                                    break;
                                }
                                ii++;
                            }
                        }
                        else
                        {
                            // The shared path helper applies the configured save policy on each
                            // key. Its name does not include the key, and a cancel stops the
                            // remaining keys while files already written stay.
                            if (!GenerateReportFilePath(reportSettings, template, out output_filename))
                                return false;
                        }

                        // Overwritten on each key, so the caller receives the path of the last
                        // table processed.
                        reportPath = output_filename;
                        // Without a progress object the transform runs on this thread, and any
                        // exception reaches the outer catch and returns false.
                        if (reportSettings.Progress == null)
                        {
                            TransformXslt(reportSettings.Component, xsltDoc, xmlDoc2, output_filename, template, isDived);   
                        }
                        else
                        {
                            reportSettings.Progress.State = TaskProgressState.Working;
                            // Errors inside the background transform are logged and mark the
                            // progress Failed instead of reaching this method. xmlDoc2 and
                            // output_filename are declared inside the loop, so each task captures
                            // its own values.
                            async = delegate()
                            {
                                try
                                {
                                    TransformXslt(reportSettings.Component, xsltDoc, xmlDoc2, output_filename, template, isDived);
                                    reportSettings.Progress.State = TaskProgressState.Completed;
                                }
                                catch (Exception ex)
                                {
                                    reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Resources.Str_ReportCreateError);
                                    reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, ex.StackTrace);
                                    reportSettings.Progress.State = TaskProgressState.Failed;
                                }
                            };
                            // The task is not awaited, so this method returns true before the file
                            // exists. All tasks share the one progress object, and its final state
                            // is whichever task set it last.
                            System.Threading.Tasks.Task t = System.Threading.Tasks.Task.Run(async);
                        }

                    }
                }
                #endregion

            }
            catch (Exception e)
            {
                reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Resources.Str_ReportCreateError);
                reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, e.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Supports only media-plan parameter forms. It runs the named external processor on a
        /// background task behind a cancellable progress dialog and returns the path the processor
        /// reports.
        /// </summary>
        private static bool GenerateExternalProcessorReport(ReportSettings reportSettings, ReportTemplate template, ref string reportPath)
        {
            try
            {
                MediaPlanReportForm mediaPlanReportForm = reportSettings.ReportParams as MediaPlanReportForm;
                if (mediaPlanReportForm == null)
                {
                    // This exception is caught by the general handler at the end of this method,
                    // which logs it and returns false.
                    throw new NotSupportedException("Selected report does not support generating via external report processors");
                }

                // Declining the dialog ends the report before any file name is chosen.
                if (reportSettings.ShowReportView && mediaPlanReportForm.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                string reportFilePath;
                // The file path follows the same save policy as XSLT reports, so an existing file
                // may be deleted or a question shown here.
                if (!GenerateReportFilePath(reportSettings, template, out reportFilePath))
                {
                    return false;
                }

                string processorName = template.ActiveApplication.ExternalReportProcessor;
                int mediaplanId = mediaPlanReportForm.MediaPlanReport.Mediaplan.Id;
                // The processor's templates are expected in a ReportTemplates folder under the
                // processor's own directory.
                string templateFolder = Path.Combine(ReportProcessorManager.GetProcessorDirectory(processorName), "ReportTemplates");
                var reportConfig = new ReportProcessorConfig
                {
                    BeginDate = mediaPlanReportForm.MediaPlanReport.Mediaplan.BeginDate,
                    EndDate = mediaPlanReportForm.MediaPlanReport.Mediaplan.EndDate,
                    HideEmptyCells = mediaPlanReportForm.MediaPlanReport.HideEmptyCells,
                    HideEmptyRows = mediaPlanReportForm.MediaPlanReport.HideEmptyRows,
                    ShowDiscounts = mediaPlanReportForm.MediaPlanReport.ShowDiscounts,
                    ShowOneMonthOnly = mediaPlanReportForm.MediaPlanReport.ShowOneMonthOnly,
                    ShowRollInfo = mediaPlanReportForm.MediaPlanReport.ShowRollInfo,
                    ReportFilePath = reportFilePath,
                    TemplateFolder = templateFolder
                };

                string reportPathLocal = string.Empty;
                // Cancelling the progress form cancels this token, which is passed both to the
                // processor call and to the wait below.
                var cts = new CancellationTokenSource();
                ProgressRingForm form = new ProgressRingForm(Properties.Resources.Str_GeneratingReportDDD,string.Empty)
                    {
                        OnCancelAction = () => cts.Cancel()
                    };

                // The task closes the modal form when it finishes, so ShowDialog below returns.
                // Non-cancellation errors are rethrown and fault the task, so they reach the Wait
                // call.
                Task generateTask = Task.Run(async () =>
                {
                    try
                    {
                        reportPathLocal = ReportProcessorManager.Instance.CreateReportThrow(processorName,
                            reportSettings.Component, mediaplanId, reportConfig, cts.Token);
                    }
                    
                        catch (OperationCanceledException)
                    {
                        form.CloseAsync(DialogResult.Cancel);
                    }
                        catch (Exception)
                        {
                            form.CloseAsync(DialogResult.Cancel);
                            throw;
                        }
                    form.CloseAsync(DialogResult.OK);
                },cts.Token);

                // Blocks the UI thread until the task or the cancel button closes the form.
                form.ShowDialog();
                try
                {
                    // A cancelled token makes Wait throw OperationCanceledException and the method
                    // returns false. A faulted task makes Wait throw AggregateException, which the
                    // handler below logs.
                    generateTask.Wait(cts.Token);
                }
                catch (OperationCanceledException)
                {
                    form.CloseAsync(DialogResult.Cancel);
                    return false;
                }
                // The returned path is whatever the processor reported, read only after the task
                // has completed.
                reportPath = reportPathLocal;
                return true;
            }
            catch (AggregateException ex)
            {
                // Logs one stack trace for each inner exception collected by the faulted task.
                reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Properties.Resources.Str_ReportCreateError);
                foreach (var item in ex.InnerExceptions)
                {
                    reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, item.StackTrace);
                }
                return false;
            }
            catch (Exception e)
            {
                reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Properties.Resources.Str_ReportCreateError);
                reportSettings.Component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes the transform result to outputFileName, replacing any existing file, and then
        /// opens it with the template's application when auto-open is enabled and the report is not
        /// divided.
        /// </summary>
        private static void TransformXslt(IMediaPlannerComponent component, XmlDocument xsltDoc, XmlDocument xmlDoc, string outputFileName, ReportTemplate template, bool isDived)
        {
            var xslt = new XslCompiledTransform();
            // XsltSettings(false, false) disables the document() function and embedded script. The
            // resolver still resolves xsl:import and xsl:include.
            xslt.Load(xsltDoc, new XsltSettings(false, false), new XmlUrlResolver());
            // The file is written in the encoding declared by the stylesheet's output settings.
            using (StreamWriter output = new StreamWriter(outputFileName, false, xslt.OutputSettings.Encoding))
            {
                var writer = XmlWriter.Create(output, xslt.OutputSettings);
                xslt.Transform(xmlDoc, writer);
                writer.Flush();
                writer.Close();
            }
            // Divided reports can write many files, so none of them are opened automatically.
            if (isDived) return;

            try
            {
                if (component.Settings.AutoOpenReport)
                {
                    // The path is quoted so that spaces in it reach the application as one
                    // argument. A launch failure is logged and not rethrown, so the report still
                    // counts as generated.
                    System.Diagnostics.Process.Start(template.ActiveApplication.ExeApplication,
                        string.Format("\"{0}\"", outputFileName));
                }
            }
            catch (Exception)
            {
                component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR,
                    string.Format("Application start error {0}.", template.ActiveApplication.ExeApplication));
            }
        }

        /// <summary>
        /// Chooses the file path for a non-divided report in the report catalog, or in TEMP when no
        /// catalog is set. It returns false only when the user cancels the overwrite question.
        /// </summary>
        private static bool GenerateReportFilePath(ReportSettings reportSettings, ReportTemplate template, out string outputFileName)
        {
            
            // A trailing backslash is removed because the path is later joined with an explicit
            // backslash.
            string tempDir = System.Environment.GetEnvironmentVariable("TEMP");
            if (tempDir[tempDir.Length - 1] == '\\')
                tempDir = tempDir.Substring(0, tempDir.Length - 1);
            var reportName = PathSanitizer.SanitizeFilename(reportSettings.ReportParams.ReportName, '_');
            var outputFormat = "html";
            switch (template.ActiveApplication.ApplicationType)
            {
                case ApplicationTypes.excel:
                    outputFormat = "xls";
                    break;
                case ApplicationTypes.word:
                    outputFormat = "doc";
                    break;
                case ApplicationTypes.iexplorer:
                    outputFormat = "html";
                    break;
            }

            if (tempDir == null) throw new ArgumentNullException("output_dir");
            var output_dir = string.IsNullOrEmpty(reportSettings.Component.Settings.ReportCatalog) ?
                            tempDir : reportSettings.Component.Settings.ReportCatalog;

            // For directory C:\Reports, name "Plan" and Excel, this gives C:\Reports\Plan.xls.
            outputFileName = string.Format("{0}\\{1}.{2}", output_dir, reportName, outputFormat);

            if (File.Exists(outputFileName))
            {
                switch (reportSettings.Component.Settings.ReportSaveType)
                {
                    case ReportSaveType.CreateNewReport:
                        // A GUID suffix guarantees a new name, for example
                        // C:\Reports\Plan_<guid>.xls, leaving the old file untouched.
                        outputFileName = string.Format("{0}\\{1}_{2}.{3}", output_dir, reportName, Guid.NewGuid(), outputFormat);
                        break;

                    case ReportSaveType.OverrideReport:
                        // The old file is deleted now, before the new report is written.
                        File.Delete(outputFileName);
                        break;

                    // With the view shown, the user may cancel. Otherwise, and after OK, a new
                    // GUID-named file is used, so this policy never overwrites.
                    case ReportSaveType.SendQuestionReport:
                        DialogResult x = DialogResult.OK;
                        if (reportSettings.ShowReportView)
                        {
                            x = MessageBox.Show(
                                string.Format(
                                    Resources.Str_CreateReportQuestion,
                                    reportName),
                                Resources.Str_Warning,
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                            if (x == DialogResult.Cancel)
                            {
                                return false;
                            }
                        }

                        outputFileName = string.Format("{0}\\{1}_{2}.{3}", output_dir, reportName, Guid.NewGuid(), outputFormat);
                        break;
                }
            }

            // Any other save policy keeps the original path even when the file already exists.
            return true;
        }

 
    }
}
