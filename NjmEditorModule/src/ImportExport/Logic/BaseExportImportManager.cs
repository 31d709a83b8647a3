/*
 * Serves as the shared base of the export and import workers. It fixes the folder and file names
 * used inside an export directory, for example files\images and layout_{id}.xml. It also offers
 * helpers to turn source media paths into local paths, read DataContract XML files and load
 * layouts or database items. Missing layouts and items throw instead of returning null. Derived
 * classes must set NjmManager and DBApi before calling the load helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using TORBEVIA.Schedule.Types;
using NJM.Model;

namespace NjmEditorModule.ImportExport.Logic
{
    public abstract class BaseExportImportManager
    {
        #region Consts
        internal static readonly string ImageDirectory = "files\\images";

        internal static readonly string PhonogramDirectory = "files\\phonograms";

        public static readonly string DBInfoFile = "info.xml";

        internal static readonly string LayoutFilePrefix = "layout_";
        internal static readonly string GroupsFilePrefix = "groups_";
        internal static readonly string ItemsFilePrefix = "items_";
        internal static readonly string AttributesFilePrefix = "attributes_";
        internal static readonly string AttributevaluesFilePrefix = "attributevalues_";

        /// <summary>
        /// Example: formatting LayoutFileTemplate with id 7 gives "layout_7.xml", and
        /// GroupsFileTemplate gives "groups_7.xml".
        /// </summary>
        internal static readonly string LayoutFileTemplate = LayoutFilePrefix + "{0}.xml";
        internal static readonly string GroupsFileTemplate = GroupsFilePrefix + "{0}.xml";
        internal static readonly string ItemsFileTemplate = ItemsFilePrefix + "{0}.xml";
        internal static readonly string AttributesFileTemplate = AttributesFilePrefix + "{0}.xml";
        internal static readonly string AttributevaluesFileTemplate = AttributevaluesFilePrefix + "{0}.xml";

        internal static readonly string DependencyFilePrefix = "dependency_";
        internal static readonly string LayoutFileMask = LayoutFilePrefix + "*.xml";
        /// <summary>
        /// This mask is "dependency_layout_*.xml"; LayoutFileMask does not match these files,
        /// because a wildcard mask must match from the start of the name.
        /// </summary>
        internal static readonly string DependencyFileMask = DependencyFilePrefix + LayoutFileMask;

        internal static readonly string DBUidName = "DATABASE_UID";

        internal static readonly string CategoriesAttribute = "Categories";

        internal static readonly String PhonoInfo = "FONO_INFO";
        internal static readonly String PhonoStringInfo = "FONO_STRING_INFO";
        internal static readonly String DbId = "dbID";
        internal static readonly String FileName = "FileName";
        internal static readonly String Name = "Name";

        #endregion

        internal IManager NjmManager;
        internal IDBApi DBApi;

        internal bool IsFileName(String name)
        {
            // A name counts as a file path when it contains a drive separator ":\" or a double
            // backslash, as UNC paths do; anything else is treated as not a path.
            return name.Contains(@":\") || name.Contains(@"\\");
        }
        
        internal String LocalNameFromSourceName(String directory,
            String source,
            bool phonogram)
        {
            // Example: "C:\m\a.mp3" becomes "C\m\a.mp3" and "\\srv\x\a.mp3" becomes
            // "UNC\srv\x\a.mp3", so with phonogram true the result is
            // directory\files\phonograms\C\m\a.mp3.
            var imageFileName = source.Replace(@":\", @"\").Replace(@"\\", @"UNC\");

            string component = phonogram ? PhonogramDirectory : ImageDirectory;

            return Path.Combine(Path.Combine(directory, component), imageFileName);
        }


        internal T ReadSerializedObject<T>(String file_path,
            IEnumerable<Type> known_types = null)
        {
            // FileMode.Open throws when the file does not exist; the using block closes the stream
            // even if deserialization fails.
            using (var fileStream = new FileStream(file_path, FileMode.Open))
            {
                // Known types let members declared as base types or interfaces be read back as
                // their concrete types; without them only the contract of T itself is expected.
                DataContractSerializer reader = known_types == null ? new DataContractSerializer(typeof(T))
                : new DataContractSerializer(typeof(T), known_types);

                return (T)reader.ReadObject(fileStream);
            }
        }

        internal ILayout LoadLayout(String id)
        {
            var result = NjmManager.LoadLayout(id);
            if (result == null)
            {
                // Throwing here means callers of LoadLayout never receive null.
                throw new Exception("Can not find ILayout.");
            }
            return result;
        }

        internal IDataBaseItem LoadDataBaseItem(String id)
        {
            // int.Parse throws FormatException for an id that is not a number.
            var item = DBApi.GetItem(int.Parse(id));
            if (item == null)
            {
                throw new Exception("Can not find IDataBaseItem.");
            }
            if (item.Identity == 0)
            {
                // фейковый рутовый классификатор
                throw new Exception("Can not find IDataBaseItem.");
            }
            return item;
        }
    }
}
