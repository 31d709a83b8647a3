/*
 * Declares an internal callback type that takes an INodeCollectionInfo and returns nothing.
 */
using Controls.ViewModels;

namespace TestModule.Model
{
    internal delegate void ChangedDelegate(INodeCollectionInfo source);
}
