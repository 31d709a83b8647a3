/*
 * Classifies a text record as Exclude, Error, Warning or Information by testing it against up to
 * four StringFilter conditions in a fixed order and returning the first type whose ExpResult is
 * Yes. Every constructor goes through Initialization, which stores the four filters and resets the
 * flags and name lists. Some constructors build the filters from expression strings, each with its
 * message type and a shared journal callback; another takes filters that are already made.
 * Properties expose the filters, flags and machine and source name lists for XML serialization.
 * SetInStatusJurnal hands a new callback to every filter that is present.
 */
namespace Solrovan.Parser
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    public class StringFilterGroup
    {    
        // Private Variables
        private StringFilter pExcludeExp;                       // Фильтр в которым определяется ислючения из логов
        private StringFilter pErrorExp;                         // Фильтр в котором определяются логические ошибок
        private StringFilter pWarningExp;                       // Фильтр в котором определяются логические предостережения
        private StringFilter pInformationExp;                   // Фильтр в котором определяются логические успешные обработки правил
        /// <summary>
        /// Each is set to true in every constructor through Initialization and changes only through
        /// its Getting property.
        /// </summary>
        private bool         pGettingError;
        private bool         pGettingWarning;
        private bool         pGettingInformation;
        /// <summary>
        /// Initialization creates both lists empty, so they are non-null unless a property setter
        /// assigns null.
        /// </summary>
        private List<String> pFilterByMachineNames;
        private List<String> pFilterBySourceNames;
        private bool         pIsFilterByMachineName;
        private bool         pIsFilterBySourceNames;


        /// <summary>
        /// The reference checks before each assignment change nothing; all four filters are always
        /// taken as given, even null. The flags and lists are reset to defaults every time.
        /// </summary>
        private void Initialization(StringFilter exclude, StringFilter error, StringFilter warning, StringFilter info)
        {
            if (pExcludeExp != exclude) pExcludeExp = exclude;
            if (pErrorExp != error) pErrorExp = error;
            if (pWarningExp != warning) pWarningExp = warning;
            if (pInformationExp != info) pInformationExp = info;

            pGettingError = true;
            pGettingWarning = true;
            pGettingInformation = true;
            pFilterByMachineNames = new List<string>();
            pFilterBySourceNames = new List<string>();
            pIsFilterByMachineName = false;
            pIsFilterBySourceNames = false;

        }
        /// <summary>
        /// MsgType must come before Expression in each initializer, because the Expression setter
        /// parses right away and the empty-expression rule depends on the type.
        /// </summary>
        public StringFilterGroup(String exclude, String error, String warning, String info, InStatusJurnal status_jurnal)
        {
            // StatusJurnalMethod also comes before Expression, so the callback is already attached
            // when the Expression setter parses and runs its test evaluation.
            StringFilter f_exclude = new StringFilter { MsgType = MessagesType.Exclude, StatusJurnalMethod = status_jurnal, Expression = exclude };
            StringFilter f_error = new StringFilter { MsgType = MessagesType.Error, StatusJurnalMethod = status_jurnal, Expression = error };
            StringFilter f_warning = new StringFilter { MsgType = MessagesType.Warning, StatusJurnalMethod = status_jurnal, Expression = warning };
            StringFilter f_info = new StringFilter { MsgType = MessagesType.Information, StatusJurnalMethod = status_jurnal, Expression = info };

            Initialization(f_exclude, f_error, f_warning, f_info); 
        }
        public StringFilterGroup(StringFilter exclude, StringFilter error, StringFilter warning, StringFilter info)
        {
            // Filters are stored as given, including null; Result and SetInStatusJurnal skip a
            // null filter.
            Initialization(exclude, error, warning, info); 
        }
        /// <summary>
        /// Filters are created with null expressions, so workexp stays null and every ExpResult
        /// returns Error, which never equals Yes.
        /// </summary>
        public StringFilterGroup(InStatusJurnal status_jurnal)
        {
            StringFilter f_exclude = new StringFilter { MsgType = MessagesType.Exclude, StatusJurnalMethod = status_jurnal };
            StringFilter f_error = new StringFilter { MsgType = MessagesType.Error, StatusJurnalMethod = status_jurnal };
            StringFilter f_warning = new StringFilter { MsgType = MessagesType.Warning, StatusJurnalMethod = status_jurnal };
            StringFilter f_info = new StringFilter { MsgType = MessagesType.Information, StatusJurnalMethod = status_jurnal };

            Initialization(f_exclude, f_error, f_warning, f_info);
        }
        public StringFilterGroup()
        {
            // No journal callback is attached, so error reporting stays off until
            // SetInStatusJurnal supplies one.
            StringFilter f_exclude = new StringFilter { MsgType = MessagesType.Exclude, StatusJurnalMethod = null };
            StringFilter f_error = new StringFilter { MsgType = MessagesType.Error, StatusJurnalMethod = null };
            StringFilter f_warning = new StringFilter { MsgType = MessagesType.Warning, StatusJurnalMethod = null };
            StringFilter f_info = new StringFilter { MsgType = MessagesType.Information, StatusJurnalMethod = null };

            Initialization(f_exclude, f_error, f_warning, f_info);
        }
        /// <summary>
        /// Результат определения типа логического выражения.
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public MessagesType Result(String record)
        {
            /// Если все фильтры пустые значит возвращает логический флаг информации как стандартный.
            if (((pErrorExp == null) || (pErrorExp.Expression == null)) && ((pWarningExp == null) || (pWarningExp.Expression == null)) && ((pInformationExp == null) || (pInformationExp.Expression == null)))
                return MessagesType.Information;

            /// Если попадается строка под условия фильтра то разделяем их под определенные типы..
            if ((pExcludeExp != null) && (pExcludeExp.ExpResult(record) == StringFilterResult.Yes))
            {
                // Exclude is tested first, but only when at least one of the other three filters
                // has an expression. If only the exclude filter has one, the early return above
                // gives Information before Exclude is tried.
                return MessagesType.Exclude;
            }

            // The order of these tests sets the priority. A record such as "disk error warning"
            // that matches both the error and the warning filter returns Error. ExpResult results
            // of No and Error both fall through to the next test.
            if ((pErrorExp != null) && (pErrorExp.ExpResult(record) == StringFilterResult.Yes))
            {
                return MessagesType.Error;
            }

            if ((pWarningExp != null) && (pWarningExp.ExpResult(record) == StringFilterResult.Yes))
            {
                return MessagesType.Warning;
            }

            if ((pInformationExp != null) && (pInformationExp.ExpResult(record) == StringFilterResult.Yes))
            {
                return MessagesType.Information;
            }

            // Reached when no filter answers Yes, so an unmatched record gets the same result as a
            // Yes from the information filter.
            return MessagesType.Information;
        }

        /// <summary>
        /// Replaces the journal callback on every filter that is present; null turns off error
        /// reporting.
        /// </summary>
        public void SetInStatusJurnal(InStatusJurnal status_jurnal)
        {
        
            // Only filters present at the time of the call are updated. A filter assigned later
            // through a property keeps whatever callback it already had, so the method must be
            // called again.
            if (pExcludeExp != null)
            {
                pExcludeExp.StatusJurnalMethod = status_jurnal;
            }

            if (pErrorExp != null)
            {
                pErrorExp.StatusJurnalMethod = status_jurnal;
            }

            if (pWarningExp != null)
            {
                pWarningExp.StatusJurnalMethod = status_jurnal;
            }

            if (pInformationExp != null)
            {
                pInformationExp.StatusJurnalMethod = status_jurnal;
            }
        }


        /// <summary>
        /// The setter swaps only the stored reference. The new filter keeps its own MsgType,
        /// expression and callback, and nothing is parsed again here.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public StringFilter ExcludeExp
        {
            get
            {
                return pExcludeExp;
            }
            set
            {
                if (pExcludeExp != value) pExcludeExp = value;
            }
        }
        [System.Xml.Serialization.XmlElement]
        public StringFilter ErrorExp
        {
            get
            {
                return pErrorExp;
            }
            set
            {
                if (pErrorExp != value) pErrorExp = value;
            }
        }
        [System.Xml.Serialization.XmlElement]
        public StringFilter WarningExp
        {
            get
            {
                return pWarningExp;
            }
            set
            {
                if (pWarningExp != value) pWarningExp = value;
            }
        }
        [System.Xml.Serialization.XmlElement]
        public StringFilter InformationExp
        {
            get
            {
                return pInformationExp;
            }
            set
            {
                if (pInformationExp != value) pInformationExp = value;
            }
        }
        /// <summary>
        /// Every constructor sets this to true; it is written as an XML attribute, while the
        /// filters, switches and lists are written as elements.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public bool GettingError
        {
            get
            {
                return pGettingError;
            }
            set
            {
                pGettingError = value;
            }
        }
        [System.Xml.Serialization.XmlAttribute]
        public bool GettingWarning
        {
            get
            {
                return pGettingWarning;
            }
            set
            {
                pGettingWarning = value;
            }
        }
        [System.Xml.Serialization.XmlAttribute]
        public bool GettingInformation
        {
            get
            {
                return pGettingInformation;
            }
            set
            {
                pGettingInformation = value;
            }
        }
        /// <summary>
        /// In effect this is a plain assignment, because the inequality check only skips writing
        /// the same value again.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public bool IsFilterByMachineName
        {
            get
            {
                return pIsFilterByMachineName;
            }
            set
            {
                if (pIsFilterByMachineName != value)
                    pIsFilterByMachineName = value;
            }
        }
        /// <summary>
        /// Setting this to null replaces the empty list that Initialization creates, and later
        /// readers then see null.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public List<String> FilterByMachineNames
        {
            get
            {
                return pFilterByMachineNames;
            }
            set
            {
                if (pFilterByMachineNames != value)
                    pFilterByMachineNames = value;
            }
        }
        [System.Xml.Serialization.XmlElement]
        public bool IsFilterBySourceNames
        {
            get
            {
                return pIsFilterBySourceNames;
            }
            set
            {
                if (pIsFilterBySourceNames != value)
                    pIsFilterBySourceNames = value;
            }
        }
        /// <summary>
        /// Setting this to null replaces the empty list from Initialization, as with
        /// FilterByMachineNames.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public List<String> FilterBySourceNames
        {
            get
            {
                return pFilterBySourceNames;
            }
            set
            {
                if (pFilterBySourceNames != value)
                    pFilterBySourceNames = value;
            }
        }
        /// <summary>
        /// True only when all four filters are null. Filters with empty or null expressions still
        /// count as present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsEmpty
        {
            get
            {
                // This test differs from the one at the top of Result, which also treats filters
                // with null expressions as absent. So IsEmpty can be false while Result still
                // returns Information for every record.
                return ((pExcludeExp == null) && (pErrorExp == null) && (pWarningExp == null) && (pInformationExp == null));
            }
        }
    }
}
