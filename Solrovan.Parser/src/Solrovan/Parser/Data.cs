using System;
using System.Data;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.InteropServices;

using System.Collections.Generic;
using System.Windows.Forms;

using System.ComponentModel.Design;

#pragma warning disable 1591

namespace Solrovan.Parser {
    /// <summary>
    /// Журналы для которых выделен перечислимый тип
    /// </summary>
    [Serializable()]
    public enum Fields {
        /// <summary>
        /// Unknown is negative so the named fields map to indices 0 through 8.
        /// </summary>
        Unknown = -1,
        ComputerName = 0,
        SourceName = 1,
        JurnalMsg = 2,
        ThreadID = 3,
        DateTime = 4,
        GroupType = 5,
        RecordType = 6,
        Message = 7,
        ThreadName = 8
    };

    /// <summary>
    /// Делегат для получение сообщения из журнала прогресссбар
    /// </summary>
    public delegate void InStatusJurnal(JurnalMessage msg);

    /// <summary>
    /// Делегат для получение записи в ручном режиме 
    /// </summary>
    public delegate void GettingRecord(RecordData record);

    /// <summary>
    /// Делегат метода для проверки прерывания
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool ProgressMethod(int files_percent, int file_read_percent, String file_name);


    /// <summary>
    /// Нормированное представление получаемых данных
    /// </summary>
    public enum GettingData {
        /// <summary>
        /// Список записей
        /// </summary>
        List,
        /// <summary>
        /// DataTable
        /// </summary>
        DataTable
    }

    /// <summary>
    /// Unknown is zero, so a default value of this type means an undefined severity.
    /// </summary>
    public enum MessagesType
    {
        /// <summary>
        /// Не определен
        /// </summary>
        Unknown=0,
        /// <summary>
        /// Исключен
        /// </summary>
        Exclude=1,
        /// <summary>
        /// Ошибка
        /// </summary>
        Error=2,
        /// <summary>
        /// Предупреждение
        /// </summary>
        Warning=3,
        /// <summary>
        /// Информация
        /// </summary>
        Information=4
    }

    /// <summary>
    /// Error is separate from No, so a filter that fails to evaluate is not counted as a non-match.
    /// </summary>
    public enum StringFilterResult {
        Yes,
        No,
        Error
    }
}


#pragma warning restore 1591
