/*
 * Class attribute naming an extension point the decorated class extends; one class may carry
 * several.
 */
namespace Solrovan.Plugins
{
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]

    public class Extender : System.Attribute
    {

        private string _ExtensionPointName;

        public Extender(string extention_point_name)
        {
            _ExtensionPointName = extention_point_name;
        }

        public string ExtensionPointName
        {
            get { return _ExtensionPointName; }
        }
    }
}
