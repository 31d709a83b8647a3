#pragma warning disable 1591

namespace IntegrationAdapter {
    using System.Xml.Serialization;
    using System;
    using System.Linq;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="OperationStatusSchemaGS", IsNullable=false)]
    public class OperationStatus {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ErrorMessage")]
        public OperationStatusErrorMessage ErrorMessage {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "result")]
        public OperationStatusResult Result {
            get;
            set;
        }

        public override string ToString()
        {
            switch (Result)
            {
                case OperationStatusResult.success:
                    return "success";
                default:
                    return $"error: {ErrorMessage}";
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("OperationStatusErrorMessage")]
    public class OperationStatusErrorMessage {
        public override string ToString()
        {
            if (Items == null || Items.Length == 0) return ErrorCode;
            switch (ErrorType)
            {
                case OperationStatusErrorMessageErrorType.generic:
                    foreach (var genericError in Items.Cast<GenericError>())
                    {
                        return $"{genericError.Description}\r\n{string.Join(";", genericError.ErrorCode)}";
                    }
                    break;
                case OperationStatusErrorMessageErrorType.programElement:
                case OperationStatusErrorMessageErrorType.schedule:
                    return string.Join(";", Items);
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return base.ToString();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PolicyError", typeof(PolicyError))]
        [System.Xml.Serialization.XmlElementAttribute("LinkError", typeof(LinkError))]
        [System.Xml.Serialization.XmlElementAttribute("EventError", typeof(EventError))]
        [System.Xml.Serialization.XmlElementAttribute("DayError", typeof(DayError))]
        [System.Xml.Serialization.XmlElementAttribute("ControlError", typeof(ControlError))]
        [System.Xml.Serialization.XmlElementAttribute("BreakError", typeof(BreakError))]
        [System.Xml.Serialization.XmlElementAttribute("SongError", typeof(SongError))]
        [System.Xml.Serialization.XmlElementAttribute("GenericError", typeof(GenericError))]
        [System.Xml.Serialization.XmlElementAttribute("HourError", typeof(HourError))]
        public object[] Items {
            get;
            set;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "errorType")]
        public OperationStatusErrorMessageErrorType ErrorType {
            get;
            set;
        }
        
        /// <remarks/>
        public string ErrorCode {
            get;
            set;
        }
    }
    
}

#pragma warning restore 1591
