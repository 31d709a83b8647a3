using System;
using System.Windows.Forms;

namespace storm.controls.planningGrid
{
    /// <summary>
    /// A click: single or double, its button and the modifier keys held.
    /// </summary>
    [Serializable()]
    public sealed class MouseClickInfo
    {
        public readonly bool DoubleClick;
        public readonly MouseButtons MouseButtons;
        public readonly Keys KeyModifiers;

        public MouseClickInfo(bool doubleClick, MouseButtons mouseButtons, Keys keyModifiers)
        {
            DoubleClick = doubleClick;
            MouseButtons = mouseButtons;
            KeyModifiers = keyModifiers;
        }

        public static bool operator ==(MouseClickInfo a, MouseClickInfo b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.DoubleClick == b.DoubleClick && a.MouseButtons == b.MouseButtons && a.KeyModifiers == b.KeyModifiers;
        }

        public static bool operator !=(MouseClickInfo a, MouseClickInfo b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is MouseClickInfo && this == (MouseClickInfo)obj;
        }

        public override int GetHashCode()
        {
            return DoubleClick.GetHashCode() ^ MouseButtons.GetHashCode() ^ KeyModifiers.GetHashCode();
        }
    }
}
