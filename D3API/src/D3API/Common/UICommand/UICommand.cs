/*
 * Command with a group name fixed in the constructor; its display name for any target is null
 * unless a subclass overrides it.
 */
using Solrovan.UICommands;

namespace D3API.Common.UICommand
{
    public class UICommand : IUICommand
    {
        private readonly string _Group;
        public virtual string Group { get { return _Group; } }

        public UICommand(string group)
        {
            _Group=group;
        }
        public virtual string  GetDisplayNameForActionTarget(object target, object arguments)
        {
            return null;
        }

    }
}
