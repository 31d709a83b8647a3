// Stand-in for office.dll (Microsoft Office's core COM interop, not served by a package registry): the tri-state
// flag that Excel's shape calls take.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1,
        msoTriStateToggle = -3,
        msoTriStateMixed = -2
    }
}
