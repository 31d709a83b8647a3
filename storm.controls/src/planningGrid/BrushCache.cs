using System.Drawing;

namespace storm.controls.planningGrid
{
    /// <summary>
    /// Solid brushes of the colours the grid draws with.
    /// </summary>
    internal class BrushCache : CacheBase<Color, Brush>
    {
        public BrushCache(int capacity) : base(capacity) { }

        protected override Brush GetValue(Color key)
        {
            return new SolidBrush(key);
        }

        protected override void DestroyValue(Brush value)
        {
            value.Dispose();
        }
    }
}
