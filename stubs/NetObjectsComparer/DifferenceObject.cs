// Stand-in for NetObjectsComparer.Differences.DifferenceObject (the object-diff library that 153's edit logger uses,
// not served): compares two object graphs member by member through CompareNETObjects and gives the differences as text.
using System.Linq;
using System.Text;
using KellermanSoftware.CompareNetObjects;

namespace NetObjectsComparer.Differences
{
    public class DifferenceObject
    {
        private ComparisonResult _result;

        /// <summary>
        /// Compares the old and the new object; every differing member is kept.
        /// </summary>
        public void CompareObjects(object oldObject, object newObject, bool ignoreCollectionOrder)
        {
            var logic = new CompareLogic(new ComparisonConfig
            {
                MaxDifferences = int.MaxValue,
                IgnoreCollectionOrder = ignoreCollectionOrder
            });
            _result = logic.Compare(oldObject, newObject);
        }

        /// <summary>
        /// One line a difference, "member: old -> new"; empty when the objects are equal or nothing was compared.
        /// </summary>
        public override string ToString()
        {
            if (_result == null || _result.AreEqual)
                return string.Empty;
            var sb = new StringBuilder();
            foreach (var difference in _result.Differences.Where(d => d != null))
                sb.AppendFormat("{0}: {1} -> {2}\n", difference.PropertyName, difference.Object1Value, difference.Object2Value);
            return sb.ToString();
        }
    }
}
