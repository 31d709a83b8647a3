/*
 * Serializable record of a database's unique id; the fixed contract name and namespace determine
 * its XML element names.
 */
using System.Runtime.Serialization;

namespace NjmEditorModule.ImportExport.Logic
{
    [DataContract(Name = "LayoutExportImport.DatabaseInfo", Namespace = "http://schemas.datacontract.org/2004/07/NjmEditorModule")]
    public class DatabaseInfo
    {
        [DataMember]
        public string Uid { get; set; }
    }
}
