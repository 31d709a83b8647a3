/*
 * Holds the analyser's scheduler settings: the category filters to check and the saved settings of
 * each tunable analyzer extender. QueryCondition turns CategoriesList into an SQL condition on
 * attr_vals. SaveTo writes the categories under the Current node as Categories_0, Categories_1 and
 * so on, and the analyzer settings under Analyzers keyed by settings type name; LoadFrom reads the
 * same layout back. Enumerating the object yields SettingObjects.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Solrovan;
using Solrovan.Serialization;
using Solrovan.Plugins;
using D3API.Common;

namespace SchedulerMediaAnalyser.Plugin
{
    [Editor(typeof(SchedulerMediaAnalyserUserControl), typeof(System.Windows.Forms.Control))]
    class ConfigurationArgs : IVCSerializable, IVCDeserializable, IEnumerable<ISettingsObject>, System.ICloneable
    {
        private const string _currentProperty = "Current";
        private const string _analyzersProperty = "Analyzers";

        /// <summary>
        /// The order of this list decides the Categories_N index each entry is saved under.
        /// </summary>
        public readonly BindingList<Categories> CategoriesList = new BindingList<Categories>();
        private StringBuilder _stringBuilder = new StringBuilder();

        private string _queryCondition;
        /// <summary>
        /// Built on the first read and then returned from the cache; later changes to
        /// CategoriesList show up only after the internal setter assigns null, which makes the next
        /// get rebuild it.
        /// </summary>
        public string QueryCondition
        {
            get
            {
                if (_queryCondition == null)
                {
                    // формирования запроса 
                    _stringBuilder.Append("( ");
                    // Each filter becomes one parenthesised term, and the terms are joined by OR;
                    // an empty list gives "(  )". Example with type 1, News, not recursive, and
                    // type 2, Music, recursive: ( (attr_vals.Type = 1 AND attr_vals.Name ='News')
                    // OR (attr_vals.Type = 2 AND (attr_vals.Name ='Music' OR attr_vals.Name LIKE
                    // 'Music\%')) ).
                    for (int i = 0, j = CategoriesList.Count; i < j; i++)
                    {
                        Categories e = CategoriesList[i];
                        if (i > 0)
                        {
                            _stringBuilder.Append(" OR ");
                        }

                        // Single quotes are doubled so a name such as Rock'n'Roll stays inside the
                        // quoted literal; a null name formats as empty text.
                        var category = e.Category == null ? null : e.Category.Replace("'", "''");
                        if (e.IsRecursive == true)
                        {
                            _stringBuilder.AppendFormat("(attr_vals.Type = {0} AND (attr_vals.Name ='{1}' OR attr_vals.Name LIKE '{1}\\%'))", e.SelectedMediaTypeID, category);
                        }
                        else
                        {
                            _stringBuilder.AppendFormat("(attr_vals.Type = {0} AND attr_vals.Name ='{1}')", e.SelectedMediaTypeID, category);
                        }
                    }
                    _stringBuilder.Append(" )");
                    _queryCondition = _stringBuilder.ToString();
                
                    // The builder is a field reused across rebuilds, so it must be emptied here.
                    _stringBuilder.Clear();
                }
                return _queryCondition;
            }

            internal set { _queryCondition = value; }
        }

        public readonly List<SettingsObject> SettingObjects = new List<SettingsObject>();

        #region IEnumerable<ISettingsObject>

        System.Collections.Generic.IEnumerator<ISettingsObject> System.Collections.Generic.IEnumerable<ISettingsObject>.GetEnumerator()
        {
            return ((IEnumerable<ISettingsObject>)SettingObjects).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<ISettingsObject>)this).GetEnumerator();
        }

        #endregion
      
        private VCSerializer _vcSerializer = new VCSerializer();


        #region IVCSerializable
        /// <summary>
        /// Existing child nodes are found and reused before any new ones are created, so saving
        /// into a container that already holds settings overwrites them in place.
        /// </summary>
        public void SaveTo(Solrovan.IValueContainer dst, ISerializeOptions options)
        {
            // сохраняем только то, что выбирается, требуемые категории типов элементов для проверки
            // Категории /Current/Categories_0
            var currentNode = dst.FindNode(_currentProperty);
            if (currentNode == null)
            {
                currentNode = dst.CreateNode(_currentProperty, string.Empty);
            }

            for (var i = 0; i < CategoriesList.Count; i++)
            {
                var categories = CategoriesList[i];
                var nodeName = string.Format("{0}_{1}", Categories.CategoriesProperty, i);
                var categoryNode = currentNode.FindNode(nodeName);
                if (categoryNode == null)
                {
                    categoryNode = currentNode.CreateNode(nodeName, string.Empty);
                }

                _vcSerializer.Serialize(categories, categoryNode);
            }

            // Nodes with higher indexes left over from an earlier, longer list are removed, so
            // they do not load again.
            for (var i = CategoriesList.Count; currentNode.FindNode(string.Format("{0}_{1}", Categories.CategoriesProperty, i)) != null; i++)
            {
                ((Solrovan.IValueContainerEditable)currentNode).DeleteNode(string.Format("{0}_{1}", Categories.CategoriesProperty, i));
            }

            var analyzersNode = dst.FindNode(_analyzersProperty);
            if (analyzersNode == null)
            {
                analyzersNode = dst.CreateNode(_analyzersProperty, string.Empty);
            }

            foreach (SettingsObject item in SettingObjects)
            {
                // Each node is named by the full type name of the settings object, which is the
                // name LoadFrom matches extenders against.
                var fullName = item.Settings.GetType().FullName;
                var categoryNode = analyzersNode.FindNode(fullName);
                if (categoryNode == null)
                {
                    categoryNode = analyzersNode.CreateNode(fullName, string.Empty);
                }

                _vcSerializer.Serialize(item.Settings, categoryNode);
            }
        }

        /// <summary>
        /// Entries are appended to CategoriesList and SettingObjects without clearing them first,
        /// so loading into a non-empty instance adds to what it already holds.
        /// </summary>
        public void LoadFrom(Solrovan.IValueContainer src)
        {
            var currentNode = src.FindNode(_currentProperty);
            if (currentNode != null)
            {
                foreach (Solrovan.IValueContainer node in currentNode)
                {
                    // Any child whose name starts with Categories is taken as a filter, in the
                    // order the container enumerates them; the numeric suffix is not parsed.
                    if (node.ContainerName.StartsWith(Categories.CategoriesProperty))
                    {
                        var categories = _vcSerializer.Deserialize<Categories>(node);
                        CategoriesList.Add(categories);
                    }
                }
            }

            var analyzersNode = src.FindNode(_analyzersProperty);
            if (analyzersNode == null)
            {
                return;
            }

            foreach (Solrovan.IValueContainer subNode in analyzersNode)
            {
                // Найти составляющую по полному имени типа её настроек
                var findedTunable = SchedulerMediaAnalyser.Extenders.Cast<ITunable>().SingleOrDefault(o => o.TunableSettings.GetType().FullName == subNode.ContainerName);
                // SingleOrDefault throws if two extenders share a settings type name; nodes with
                // no matching extender, or whose deserialization returns null, are skipped.
                if (findedTunable != null)
                {
                    var settingsObject = _vcSerializer.Deserialize(subNode, findedTunable.TunableSettings.GetType());
                    if (settingsObject != null)
                    {
                        // Loaded settings start in state Present.
                        var item = new SettingsObject(((Solrovan.IDescription)findedTunable).Title, settingsObject, SettingsObjectStates.Present);
                        SettingObjects.Add(item);
                    }                    
                }                
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone is shallow: the copy shares both lists, the cached condition and the
        /// serializer with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
