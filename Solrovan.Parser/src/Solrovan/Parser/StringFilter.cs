namespace Solrovan.Parser
{
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.Xml.Serialization;


    /// <summary>
    /// Определение типа фильтра.
    /// </summary>
    [Serializable]
    public class StringFilter : PolishNotationCondition
    {
        /// <summary>
        /// Определение типа фильтра.
        /// </summary>
        private MessagesType pMsgType = MessagesType.Information;
        [XmlIgnore] public InStatusJurnal StatusJurnalMethod;

        /// <summary>
        /// Error, Warning and Exclude filters with an empty expression never match ("-"). Only
        /// Information keeps the base rule that empty matches everything ("+").
        /// </summary>
        protected override List<string> GetWorkexp(String value)
        {
            List<string> polish_expression_array = new List<string>();
            
            /// Если Тип фильтра не равен Information и логическое выражение пустое,
            /// то рабочее логическое выражение присваивается значение означающее отрицательный ответ.
            if ((pMsgType != MessagesType.Information) && (this.Expression == String.Empty))
            {
                polish_expression_array.Add("-");
                return polish_expression_array;
            }

            return base.GetWorkexp(value, polish_expression_array);
        }

        /// <summary>
        /// Any evaluation exception is turned into Error and reported once through
        /// StatusJurnalMethod, if one is set. Evaluation of the record stops there and never
        /// rethrows.
        /// </summary>
        public override StringFilterResult ExpResult(String record)
        {
            String ptype="";

            StringFilterResult n = StringFilterResult.No;
            try
            {
                /// Расчет введенного логического выражения.
                n = base.ExpResult(record);
            }
            catch(Exception)
            {
                if (StatusJurnalMethod != null)
                {
                    switch (pMsgType)
                    {
                        case MessagesType.Error: ptype = "Error"; break;
                        case MessagesType.Warning: ptype = "Warning"; break;
                        case MessagesType.Information: ptype = "Information"; break;
                        default: ptype = "Unknown"; break;
                    }
                    JurnalMessage pjm = new JurnalMessage(String.Format("Error in the LOG Analyser Service\nLogical expression for {0} specified is no correct!", ptype) , "log_analyser_service", 0, EventLogEntryType.Error, true);
                    StatusJurnalMethod(pjm);
                }
                return StringFilterResult.Error;
            }
            return n;
        }

        /// <summary>
        /// Свойство для считывания/установки типа сообщения для понимания какой это тип фильтра.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute] public MessagesType MsgType
        {
            get
            {
                return pMsgType;
            }
            // In object initializers MsgType is assigned before Expression, so GetWorkexp sees the
            // right type when Expression is set. Setting the type later rebuilds workexp only when
            // switching to Exclude with an empty expression.
            set
            {
                if (pMsgType != value)
                {
                    pMsgType = value;
                    if (value == MessagesType.Exclude)
                        if (this.Expression == String.Empty)
                        {
                            /// Если Тип фильтра не равен Information и логическое выражение пустое,
                            /// то рабочее логическое выражение присваивается значение означающее отрицательный ответ.
                            workexp = GetWorkexp(Expression);
                            this.ExpResult(String.Empty);
                        }
                }
            }
        }
    }
}
