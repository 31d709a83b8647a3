/*
 * Maps serialized type names for the history browser's filter and menu classes to concrete types
 * during DataContract deserialization, and writes to the debug log whenever a name or type cannot
 * be resolved. ResolveName consults a fixed table, built in the constructor, before anything else.
 * Names missing from the table, and every type being written, go to the serializer's own
 * known-type resolver. The table is keyed by type name alone, so a listed name resolves to the
 * same type whatever namespace the XML carries.
 */
using Solrovan;
using Solrovan.Sys;
using MdbHistoryBrowser.ViewModels;
using MdbHistoryBrowser.ViewModels.Filters;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;

namespace MdbHistoryBrowser.Models
{
    class PhHistoryResolver : DataContractResolver
    {
        /// <summary>
        /// Each key is paired with the exact closed generic type it stands for, so a read-back
        /// object gets the same generic arguments it had; a duplicate key would make Add throw
        /// during construction.
        /// </summary>
        private Dictionary<string, Type> _nameTypeDictionary;

        public PhHistoryResolver() : base()
        {
            _nameTypeDictionary = new Dictionary<string, Type>();
            _nameTypeDictionary.Add("FilteredProperties", typeof(FilteredProperties));
            _nameTypeDictionary.Add("FilteredAttributes", typeof(FilteredAttributes));
            _nameTypeDictionary.Add("FilterTreeNode", typeof(FilterTreeNode));
            _nameTypeDictionary.Add("CombinerFilterOfPH_HISTORY", typeof(CombinerFilter<PH_HISTORY>));
            _nameTypeDictionary.Add("ComboBoxFilterBaseOfPH_HISTORY", typeof(ComboBoxFilterBase<PH_HISTORY>)); 
            _nameTypeDictionary.Add("ComboBoxFilterOfPH_HISTORYMediaType", typeof(ComboBoxFilter<PH_HISTORY, Solrovan.MediaType>));
            _nameTypeDictionary.Add("ComboBoxFilterOfPH_HISTORYstring", typeof(ComboBoxFilter<PH_HISTORY, string>));
            _nameTypeDictionary.Add("ComboboxFilter4Action", typeof(ComboboxFilter4Action));
            _nameTypeDictionary.Add("IntFilterOfPH_HISTORY", typeof(IntFilter<PH_HISTORY>));
            _nameTypeDictionary.Add("TextFilterBaseOfPH_HISTORY", typeof(TextFilterBase<PH_HISTORY>)); 
            _nameTypeDictionary.Add("TextFilterWithDataOfPH_HISTORY", typeof(TextFilterWithData<PH_HISTORY>));
            _nameTypeDictionary.Add("DateFilterOfPH_HISTORY", typeof(DateFilter<PH_HISTORY>));
            _nameTypeDictionary.Add("NameValueFilter", typeof(NameValueFilter));
            _nameTypeDictionary.Add("PropertyMenuItemSelfOfType", typeof(PropertyMenuItemSelf<Type>));
            _nameTypeDictionary.Add("EnumMenuItemSelfOfTypeFilteredProperties", typeof(EnumMenuItemSelf<Type, FilteredProperties>));
            _nameTypeDictionary.Add("EnumMenuItemSelfOfTypeFilteredAttributes", typeof(EnumMenuItemSelf<Type, FilteredAttributes>));
        }

        public override Type ResolveName(string typeName, string typeNamespace, Type declaredType, DataContractResolver knownTypeResolver)
        {
            Type type;
            // The lookup ignores typeNamespace, and a listed name never reaches the default
            // resolver.
            if (_nameTypeDictionary.TryGetValue(typeName, out type))
                return type;
            // Unlisted names go to default resolution; a null result is logged below and still
            // returned to the caller unchanged.
            type = knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, null);
            if (type == null)
            {
                string error = string.Format("{0}: Can not ResolveName typeName = {1}, typeNamespace = {2}", "MdbHistoryBrowser", typeName, typeNamespace);
                DebugLog.DoDbgLog("MdbHistoryBrowser", "ResolveName Error", error, EVT_LOG_TYPE.DL_ERROR);

            }
            return type;
        }

        public override bool TryResolveType(Type type, Type declaredType, DataContractResolver knownTypeResolver, out XmlDictionaryString typeName, out XmlDictionaryString typeNamespace)
        {
            // Writing never consults the table above, so every type is emitted under the name the
            // known-type resolver gives it.
            bool isOk = knownTypeResolver.TryResolveType(type, declaredType, null, out typeName, out typeNamespace);
            if (!isOk)
            {
                string error = string.Format("{0}: Can not TryResolveType typeName = {1}, typeNamespace = {2}", "MdbHistoryBrowser", typeName, typeNamespace);
                DebugLog.DoDbgLog("MdbHistoryBrowser", "TryResolveType Error", error, EVT_LOG_TYPE.DL_ERROR);
            }
            return isOk;
        }
    }
}
