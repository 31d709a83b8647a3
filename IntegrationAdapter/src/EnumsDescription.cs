using System;
using System.Xml.Serialization;

namespace IntegrationAdapter
{
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="OperationStatusSchemaGS", IncludeInSchema=false)]
    [XmlRootAttribute("ItemChoiceType6")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    public enum BreakErrorBreakDescriptionBreakIdentifierItemChoiceType6 {
        
        ID,
        
        internalID,
        
        thirdPartyReference,
        
        title,
    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="BreakSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("BreakType")]
    public enum BreakType {
        
        Breaknote,
        
        Spotset,
        
        VoiceTrack,
        
        ExactTimeMarker,
        
        ArtistBlock,
        
        AutomationSystemEvent,
        
        SpotBlock,
    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="GSTypeSchemaGS", TypeName="chain")]
    [System.Xml.Serialization.XmlRootAttribute("chain", Namespace="GSTypeSchemaGS", IsNullable=false)]
    public enum Chain
    {
        
        Pause,
        
        Overlap,
        
        [System.Xml.Serialization.XmlEnumAttribute("Auto-Post")]
        AutoPost,
        
        [System.Xml.Serialization.XmlEnumAttribute("Link-Song")]
        LinkSong,
        
        [System.Xml.Serialization.XmlEnumAttribute("Song-Link")]
        SongLink,
        
        Control,
        
        External,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="GSTypeSchemaGS", TypeName="etmType")]
    [System.Xml.Serialization.XmlRootAttribute("etmType", Namespace="GSTypeSchemaGS", IsNullable=false)]
    public enum EtmType {
        
        None,
        
        Hit,
        
        Reset,
        
        Soft,
        
        Hard,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDayEventChain")]
    public enum GSScheduleDayEventChain {
        
        Pause,
        
        Overlap,
        
        [System.Xml.Serialization.XmlEnumAttribute("Auto-Post")]
        AutoPost,
        
        [System.Xml.Serialization.XmlEnumAttribute("Link-Song")]
        LinkSong,
        
        [System.Xml.Serialization.XmlEnumAttribute("Song-Link")]
        SongLink,
        
        Control,
        
        External,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDayEventEntryType")]
    public enum GSScheduleDayEventEntryType {
        
        ExactTimeMarker,
        
        Control,
        
        VoiceTrack,
        
        Song,
        
        ThemeSong,
        
        ArtistBlock,
        
        ArtistBlockSibling,
        
        Link,
        
        SpecificLink,
        
        RelatedLink,
        
        TrailingRelatedLink,
        
        FlyinLink,
        
        Break,
        
        Spot,
        
        Spotset,
        
        AutomationSystemEvent,
        
        Twofer,
        
        SpotBlockStart,
        
        SpotBlockEnd,
        
        CrossStationPlaceholder,
        
        BrowseList,
        
        LinkBrowseList,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDayEventEventInfoEditedStatusStatus")]
    public enum GSScheduleDayEventEventInfoEditedStatusStatus {
        
        Insert,
        
        Delete,
        
        Replace,
        
        Update,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDayEventEventInfoThirdPartyType")]
    public enum GSScheduleDayEventEventInfoThirdPartyType {
        
        MC,
        
        SE,
        
        NexGen,
        
        GS,
        
        Corporate,
        
        MediaMonitors,
        
        Zetta,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDayEventStatus")]
    public enum GSScheduleDayEventStatus {
        
        Unscheduled,
        
        Scheduled,
        
        Happened,
        
        Failed,
        
        Skipped,
        
        Deleted,
        
        FlownIn,
        
        Copied,
        
        Integrated,
        
        VoiceTracked,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleDayEventTiming")]
    public enum GSScheduleDayEventTiming {
        
        None,
        
        Add,
        
        Drop,
        
        Replace,
        
        Any,
        
        Stretch,
        
        Backtime,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSScheduleThirdPartyType")]
    public enum GSScheduleThirdPartyType {
        
        MC,
        
        SE,
        
        NexGen,
        
        GS,
        
        Corporate,
        
        MediaMonitors,
        
        Zetta,
        
        Mediabase,

        RateTheMusic,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GSelectorSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("GSelectorThirdPartyType")]
    public enum GSelectorThirdPartyType {
        
        MC,
        
        SE,
        
        NexGen,
        
        GS,
        
        Corporate,
        
        MediaMonitors,
        
        Zetta,
        
        Mediabase,

        RateTheMusic,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PEContentSchemaGS")]
    [System.Xml.Serialization.XmlRootAttribute("HourRestrictionAction")]
    public enum HourRestrictionAction {
        
        ban,
        
        unban,
    }
}
