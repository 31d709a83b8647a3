/*
 * Wraps one IMediaElem and turns its Artist, Author and Category lists into single ';'-separated
 * strings, with each getter delegating to the static ValListToStr.
 */
using System.Collections.Generic;
using System.Text;

namespace Solrovan
{
    public class MedaElemHelper
    {
        /// <summary>
        /// Set once by the constructor; the getters read its lists afresh on every call.
        /// </summary>
        IMediaElem Elem;

        public MedaElemHelper(IMediaElem el)
        {
            Elem = el;
        }

        /// <summary>
        /// Joins names with ';'. A null list gives "", and a null name contributes an empty entry.
        /// </summary>
        public static string ValListToStr(List<Solrovan.AttributeValue> list)
        {
            if (list == null)
                return "";

            var sb = new StringBuilder();

            foreach (var ai in list)
            {
                // The check is on the builder's length, so leading empty or null names add no
                // separator: names "", "B" give "B", while "A", "B" give "A;B".
                if (sb.Length != 0)
                    sb.Append(';');
                sb.Append(ai.Name);
            }

            return sb.ToString();
        }

        public string GetArtist()
        {
            return ValListToStr(Elem.Artist);
        }

        public string GetAuthor()
        {
            return ValListToStr(Elem.Author);
        }

        public string GetCategory()
        {
            return ValListToStr(Elem.Category);
        }
    }
}
