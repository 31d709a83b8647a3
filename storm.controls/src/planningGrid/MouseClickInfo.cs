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
        public readonly bool IsDoubleClick;
        public readonly MouseButtons MouseButtons;
        public readonly Keys ModifierKeys;

        public MouseClickInfo(bool doubleClick, MouseButtons mouseButtons, Keys keyModifiers)
        {
            IsDoubleClick = doubleClick;
            MouseButtons = mouseButtons;
            ModifierKeys = keyModifiers;
        }

        public static bool operator ==(MouseClickInfo a, MouseClickInfo b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.IsDoubleClick == b.IsDoubleClick && a.MouseButtons == b.MouseButtons && a.ModifierKeys == b.ModifierKeys;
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
            return IsDoubleClick.GetHashCode() ^ MouseButtons.GetHashCode() ^ ModifierKeys.GetHashCode();
        }
    }
}
