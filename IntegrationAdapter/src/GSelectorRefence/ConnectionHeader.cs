// The SOAP header of the GSelector web reference (GSImportExportService.ConnectionHeaderValue), which the reference names
// and no file held: the database that a call works on, as GsServiceWrapper fills it.
namespace IntegrationAdapter.GSelectorRefence {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.rcsworks.com/webservices/gselector/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.rcsworks.com/webservices/gselector/", IsNullable=false)]
    public partial class ConnectionHeader : System.Web.Services.Protocols.SoapHeader {

        public string ServerName { get; set; }

        public string InstanceName { get; set; }

        public string DatabaseName { get; set; }

        public string DatabaseGuid { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.rcsworks.com/webservices/gselector/")]
    public partial class _ConnectionHeader : ConnectionHeader {
    }
}
