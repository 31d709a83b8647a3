namespace IntegrationAdapter {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SpotSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="SpotSchemaGS", IsNullable=false)]
    public class SpotBlockStart {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="internalID")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int InternalID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="title")]
        public string Title {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="ID")]
        public string ID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="splitBehavior")]
        [System.ComponentModel.DefaultValueAttribute(SplitBehavior.None)]
        public SplitBehavior SplitBehavior {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="runtime")]
        public float Runtime {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="stopset")]
        public bool Stopset {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="mandatory")]
        public bool Mandatory {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="airTimeStartSeconds")]
        public int AirTimeStartSeconds {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="airTimeEndSeconds")]
        public int AirTimeEndSeconds {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="latestAllowedStart")]
        public int LatestAllowedStart {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SpotSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="SpotSchemaGS", IsNullable=false)]
    public class SpotBlockEnd {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="internalID")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int InternalID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="title")]
        public string Title {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="ID")]
        public string ID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="splitBehavior")]
        [System.ComponentModel.DefaultValueAttribute(SplitBehavior.None)]
        public SplitBehavior SplitBehavior {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="runtime")]
        public float Runtime {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="stopset")]
        public bool Stopset {
            get;
            set;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SpotSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="SpotSchemaGS", IsNullable=false)]
    public class SpotBlockInterstitial {
        
        [System.Xml.Serialization.XmlElementAttribute("ThirdPartyReference", Namespace="PEContentSchemaGS")]
        public ThirdPartyReference[] ThirdPartyReference {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="sequenceID")]
        public int SequenceID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="entryType")]
        public SpotBlockInterstitialEntryType EntryType {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="entryName")]
        public string EntryName {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="placementType")]
        public SpotBlockPlacement PlacementType {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="relativeType")]
        public SpotBlockPlacementRelative RelativeType {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="relativeValue")]
        public int RelativeValue {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="conditionType")]
        public SpotBlockCondition ConditionType {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="thresholdType")]
        public SpotBlockThreshold ThresholdType {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="thresholdValue")]
        public int ThresholdValue {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="adjacency")]
        public bool Adjacency {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="userInfo")]
        public string UserInfo {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="chain")]
        public int Chain {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="external")]
        public bool External {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="goalTypeID")]
        public int GoalTypeID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="attrID")]
        public int AttrID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="constraintID")]
        public int ConstraintID {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="constraintName")]
        public string ConstraintName {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="StationSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="StationSchemaGS", IsNullable=false)]
    public class Station {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="internalID")]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int InternalID {
            get;
            set;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SynchronizationPolicySchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="SynchronizationPolicySchemaGS", IsNullable=false)]
    public class SynchronizationPolicy {
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="gselectorRole")]
        public SynchronizationPolicyGselectorRole GselectorRole {
            get;
            set;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="synchronizationRule")]
        public SynchronizationPolicySynchronizationRule SynchronizationRule {
            get;
            set;
        }
    }
}
