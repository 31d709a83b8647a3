using System.Drawing;

namespace storm.controls.planningGrid
{
    /// <summary>
    /// Real fonts of the virtual fonts the grid draws with, the default font filling what a virtual font leaves undefined.
    /// </summary>
    internal class FontCache : CacheBase<VirtualFont, Font>
    {
        public FontCache(int capacity) : base(capacity) { }

        protected override Font GetValue(VirtualFont key)
        {
            return VirtualFont.GetDefaultFont().Join(key).MakeRealFont();
        }

        protected override void DestroyValue(Font value)
        {
            value.Dispose();
        }
    }
}
