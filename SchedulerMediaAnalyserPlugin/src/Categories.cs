/*
 * Describes one category filter for the check: a media type, a category name and whether names
 * below it count too. ConfigurationArgs keeps a list of these, serializes each one and builds its
 * SQL condition from them.
 */
using System.Runtime.Serialization;
using Solrovan;
using Solrovan.Helpers;

namespace SchedulerMediaAnalyser.Plugin
{
    [DataContract(Namespace = "solrovan.ru/SchedulerMediaAnalyser")]
    class Categories
    {
        public static readonly string CategoriesProperty = "Categories";
        public MediaType SelectedMediaType;

        internal Categories(MediaType mediaType, string category)
        {
            Category = category;
            SelectedMediaType = mediaType;
        }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public bool IsRecursive { get; set; }

        /// <summary>
        /// The media type is persisted only through this int; the setter ignores values not defined
        /// in MediaType and keeps the previous type.
        /// </summary>
        [DataMember]
        public int SelectedMediaTypeID
        {
            get { return (int)SelectedMediaType; }
            set
            {
                // Определяет, содержит ли перечисление указанное именованное константное значение.
                if (System.Enum.IsDefined(typeof(MediaType), value))
                {
                    SelectedMediaType = (MediaType)value;
                }
            }
        }

        public string SelectedMediaTypeDescription
        {
            get { return EnumDescription.GetDescription(SelectedMediaType); }
        }

    }
}
