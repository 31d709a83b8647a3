using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace IntegrationAdapter {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2053.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="GSelectorSchemaGS", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="GSelectorSchemaGS")]
    public class GSelector {

        [System.Xml.Serialization.XmlElementAttribute("Break", typeof(Break), Namespace="BreakSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("BreakError", typeof(BreakError), Namespace="OperationStatusSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Control", typeof(Control), Namespace="ControlSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("ControlError", typeof(ControlError), Namespace="OperationStatusSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("GlobalSettings", typeof(GlobalSettings), Namespace="GlobalSettingsSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Link", typeof(Link), Namespace="LinkSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("LinkError", typeof(LinkError), Namespace="OperationStatusSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Note", typeof(Note), Namespace="NoteSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("NoteError", typeof(NoteError), Namespace="OperationStatusSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Policy", typeof(Policy), Namespace="PolicySchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("PolicyError", typeof(PolicyError), Namespace="OperationStatusSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Song", typeof(Song), Namespace="SongSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("SongError", typeof(SongError), Namespace="OperationStatusSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("Station", typeof(Station), Namespace="StationSchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("StationError", typeof(StationError), Namespace="OperationStatusSchemaGS")]
        public object[] Items {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("IsExportError")]
        public object IsExportError {get;set;}

        [System.Xml.Serialization.XmlElementAttribute("SynchronizationPolicy", typeof(SynchronizationPolicy), Namespace="SynchronizationPolicySchemaGS")]
        [System.Xml.Serialization.XmlElementAttribute("SynchronizationPolicyError", typeof(SynchronizationPolicyError), Namespace="OperationStatusSchemaGS")]
        public object Item {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="schemaVersion")]
        public string SchemaVersion {get;set;}

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="thirdPartyType")]
        public GSelectorThirdPartyType ThirdPartyType {get;set;}

        public GSelector() {
        }

        public GSelector(IEnumerable<object> items) {

            Items = items.ToArray();
        }

        public string Serialize() {
            return this.Serialize<GSelector>();
        }

        public bool IsValid {
            get {
                var e = IsExportError as XmlNode[];
                if (e != null && e.Length > 0) {
                    var v = e[0].Value;
                    if (string.IsNullOrEmpty(v)) {
                        return true;
                    }

                    return string.Equals("FALSE", v, StringComparison.OrdinalIgnoreCase);
                }
                return false;
            }
        }

        public IEnumerable<TORBEVIA.Integration.Base.Adapter.StationInfo> ConvertToStationInfos() {

            if (Items == null) {
                return null;
            }

            var result = new TORBEVIA.Integration.Base.Adapter.StationInfo[Items.Length];
            for (int i = 0; i < result.Length; i++) {
                var station = Items[i] as Station;
                if (station != null) {
                    result[i] = new TORBEVIA.Integration.Base.Adapter.StationInfo { UID = station.InternalID.ToString(), Title = station.Name };
                }
            }

            return result;
        }

        public void SongCategories(List<D23API.Fields.FieldValueWithTitle> categories, bool only_group = false) {
            this.Categories<SongCategoryType>(categories, only_group);
        }

        public void LinkCategories(List<D23API.Fields.FieldValueWithTitle> categories, bool only_group = false) {
            this.Categories<LinkCategoryType>(categories, only_group);
        }

        private void Categories<T>(List<D23API.Fields.FieldValueWithTitle> categories, bool only_group) where T: CategoryType {

            if (Items == null) {
                return;
            }

            foreach (Policy policy in Items.OfType<Policy>().Where(policy => policy.Items != null)) {
                foreach (var category_type in policy.Items.OfType<T>().Where(type => type.CategoryGroup != null)) {
                    if (only_group) {
                        categories.AddRange(category_type.CategoryGroup.Select(group => new D23API.Fields.FieldValueWithTitle { Title = category_type.TypeName + " " + group.Name, Value = category_type.Type + "|" + group.Name }));
                    } else {
                        foreach (var group in category_type.CategoryGroup.Where(group => group.Category != null)) {
                            categories.AddRange(group.Category.Select(category => new D23API.Fields.FieldValueWithTitle { Title = category.Name, Value = category.ShortName }));
                        }
                    }                   
                }
            }
        }

        public IEnumerable<T> CastItems<T>() where T : IGSItem {
            return Items != null ? Items.Cast<T>() : new List<T>(0);
        }

        public bool FillMediaItemInfo<T>(IDictionary<string, MediaItemInfo> result, TORBEVIA.Schedule.Types.PartitionEnum items_type) where T : IGSItem {
            if (Items == null) {
                return false;
            }

            var infos = CastItems<T>().Select(arg => new MediaItemInfo(arg.ExternaID, arg.MediaID, arg.LastEdited.Ticks, false, items_type));
            foreach (var item in infos) {
                result.Add(item.UID, item);
            }

            return true;
        }

    }
}
