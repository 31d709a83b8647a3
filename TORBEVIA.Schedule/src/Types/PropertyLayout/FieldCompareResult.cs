/*
 * Holds where a field comparison stopped: the field UID, the two compared values and the outcome.
 */
namespace TORBEVIA.Schedule.Types.PropertyLayout
{
    /// <summary>
    ///  Результат сравнения полей двух раскладок.
    /// </summary>
    public class FieldCompareResult
    {
        public string Uid;
        public object VA;
        public object VB;
        public CompareResults Result;

        public override string ToString()
        {
            // Null values print as <null>.
            return string.Format("Result:{0} UID:{1} Va={2} Vb={3}", Result, Uid, VA ?? "<null>", VB ?? "<null>");
        }
    }
}
