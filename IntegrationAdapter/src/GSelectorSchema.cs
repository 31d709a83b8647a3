// The GSelector schema types (XML of the GSelector web service: songs, links, notes, policies, schedules, errors) that the
// schema files beside this one name and no file held. Members are those that this assembly reads or writes; the XML
// serializer skips the elements and attributes of the service's answers that no member takes. The value sets of the
// spot blocks' placement, relative placement, condition and threshold types and of the clocks' feeder transition style
// are not in the tree: each of these enums holds only its default, "none" (the serializer needs a member), so an answer
// that carries another value of these attributes is not read.
namespace IntegrationAdapter {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SLContentSchemaGS")]
    public class Additional {

        public string Publisher { get; set; }

        public string Isrc { get; set; }

        public string License { get; set; }

        public string Label { get; set; }

        public string RecordNumber { get; set; }

        public string Promoter { get; set; }

        public string Country { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="BreakSchemaGS")]
    public class BreakArtistBlocks {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class BreakError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class ControlError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class DayError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class EventError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    public class GSScheduleDayEventProgramElement {

        [System.Xml.Serialization.XmlElementAttribute("Song", typeof(Song), Namespace="SongSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Link", typeof(Link), Namespace="LinkSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Break", typeof(Break), Namespace="BreakSchemaGS")]
        public object Item { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    public class GSScheduleDayEventTimeMarker {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="type")]
        public string Type { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    public class GSScheduleDayEventVoiceTrack {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="title")]
        public string Title { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="ScheduleSchemaGS")]
    public class GSScheduleDayHour {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="scheduledTime", DataType="time")]
        public System.DateTime ScheduledTime { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class GenericError {

        public string Description { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("ErrorCode")]
        public string[] ErrorCode { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    public class GlobalSettingsUserDefinedUserDefined10 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    public class GlobalSettingsUserDefinedUserDefined4 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GlobalSettingsSchemaGS")]
    public class GlobalSettingsUserDefinedUserDefined8 {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class HourError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class HourRestrictions {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class LinkError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="LinkSchemaGS")]
    public class LinkParticipants {

        [System.Xml.Serialization.XmlElementAttribute("Composers")]
        public Named[] Composers { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="LinkSchemaGS")]
    public class LinkLinkCodes {

        [System.Xml.Serialization.XmlElementAttribute("Participants")]
        public LinkParticipants Participants { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="LinkSchemaGS")]
    public class LinkTitle : Named {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="LinkSchemaGS")]
    public class LinkVersion {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="NoteSchemaGS")]
    public class Note {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class NoteError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class PassOrderList {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class PolicyDaypartsDaypartAttr {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class PolicyDaypartsDaypartCategoryGroupShare {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class PolicyDaypartsDaypartGrid {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class PolicyError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class PolicyLinkPackets {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class PolicyLinks {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class PolicyNotePackets {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class PolicyPackets {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class PolicyRelatedLinks {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public class PolicySongs {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongAlbum : Named {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongArtist : Named {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongArtistArtistCodesGenre {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongArtistArtistCodesInstrument {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongCodesEnergy {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongCodesGenre {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongCodesInstrument {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongCodesMood {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongCodesOpener {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongCodesTempo {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongCodesTextureClose {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongCodesTextureOpen {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class SongError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongFilmName {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SongSchemaGS")]
    public class SongTitle : Named {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class StationError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public class SynchronizationPolicyError {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GSTestEngineResults")]
    public class TestResult {

        [System.Xml.Serialization.XmlElementAttribute("Song", typeof(Song), Namespace="SongSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Link", typeof(Link), Namespace="LinkSchemaGS")]
        public object Item { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SLContentSchemaGS")]
    public class UserDefined {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public enum OperationStatusErrorMessageErrorType {
        generic,
        programElement,
        schedule,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="OperationStatusSchemaGS")]
    public enum OperationStatusResult {
        success,
        error,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="PolicySchemaGS")]
    public enum PolicyClocksClockFeederTransitionStyle {
        none,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SpotSchemaGS")]
    public enum SpotBlockCondition {
        none,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SpotSchemaGS")]
    public enum SpotBlockPlacement {
        none,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SpotSchemaGS")]
    public enum SpotBlockPlacementRelative {
        none,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="SpotSchemaGS")]
    public enum SpotBlockThreshold {
        none,
    }
}
