namespace IntegrationAdapter
{
    using System.Xml.Serialization;
}
