/*
 * A name/value pair with change notification, held in Box.PropsFromServer. When the server resends
 * a name, Val is updated in place so bound views refresh.
 */
#region Using Directives

using Infrastructure.Prism;

#endregion

namespace Intercom.ClientEmulator.Model
{
    public class PropertyValue : NotificationObjectEx
    {
        private object _val;
        private string _name;

        public PropertyValue(string name, object val)
        {
            _name = name;
            _val = val;
        }

        public object Val
        {
            get { return _val; }
            set { SetProperty(ref _val, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        /// <summary>
        /// Formats the pair, e.g. name "gain" and value 3 give "gain : 3"; a null value prints as
        /// empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} : {1}", _name, _val);
        }
    }
}
