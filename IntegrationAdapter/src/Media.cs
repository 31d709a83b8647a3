using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
namespace IntegrationAdapter
{
  [GeneratedCode("System.Xml", "4.7.2053.0")]
  [Serializable]
  [DesignerCategory("code")]
  [XmlType(AnonymousType = true, Namespace = "PEContentSchemaGS")]
  [XmlRoot(Namespace = "PEContentSchemaGS", IsNullable = false)]
  public class Media
  {
    [XmlAttribute(AttributeName = "ID")]
    public string ID { get; set; }

    [XmlAttribute(AttributeName = "fileName")]
    public string FileName { get; set; }

    [XmlAttribute(AttributeName = "trimStart")]
    public string TrimStart { get; set; }

    [XmlAttribute(AttributeName = "trimEnd")]
    public string TrimEnd { get; set; }

    [XmlAttribute(AttributeName = "hookStart")]
    public string HookStart { get; set; }

    [XmlAttribute(AttributeName = "hookEnd")]
    public string HookEnd { get; set; }

    [XmlAttribute(AttributeName = "intro1")]
    public string Intro1 { get; set; }

    [XmlAttribute(AttributeName = "intro2")]
    public string Intro2 { get; set; }

    [XmlAttribute(AttributeName = "intro3")]
    public string Intro3 { get; set; }

    [XmlAttribute(AttributeName = "runtime")]
    [DefaultValue(typeof (float), "0")]
    public float Runtime { get; set; }

    [XmlAttribute(AttributeName = "earlyNextToPlay")]
    public string EarlyNextToPlay { get; set; }

    [XmlAttribute(AttributeName = "totalTime")]
    public string TotalTime { get; set; }

    [XmlAttribute(AttributeName = "opening")]
    public string Opening { get; set; }

    [XmlAttribute(AttributeName = "ending")]
    public string Ending { get; set; }

    [XmlAttribute(AttributeName = "mediaExternal")]
    public bool MediaExternal { get; set; }

    public Media()
    {
      Runtime = 0.0f;
    }
  }
}
