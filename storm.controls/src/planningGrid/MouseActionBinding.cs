/*
 * Binds mouse actions to a combination of buttons and modifier keys. MouseButtonInfo has value
 * equality over both of its fields, with ==, != , Equals and GetHashCode kept consistent, so two
 * instances with the same buttons and keys compare equal and hash alike. The two binding classes
 * do not override equality and compare by reference. All three are serializable, and their fields
 * cannot change after construction.
 */
using System;
using System.Windows.Forms;

namespace storm.controls.planningGrid {
	[Serializable()]
	public sealed class MouseActionBinding {
		public readonly MouseAction Action;
		public readonly MouseButtonInfo MouseButtonInfo;

		public MouseActionBinding(MouseAction action, MouseButtonInfo mouseButtonInfo) {
			Action = action;
			this.MouseButtonInfo = mouseButtonInfo;
		}
	}

    [Serializable()]
	public sealed class MouseButtonInfo {
		public readonly MouseButtons MouseButtons;
		public readonly Keys KeyModifiers;

		public MouseButtonInfo(MouseButtons mouseButtons, Keys keyModifiers) {
			MouseButtons = mouseButtons;
			KeyModifiers = keyModifiers;
		}

		/// <summary>
		/// ReferenceEquals is used so this operator does not call itself; two nulls are equal, and
		/// one null against a non-null is not.
		/// </summary>
		public static bool operator ==(MouseButtonInfo a, MouseButtonInfo b) {
			if(ReferenceEquals(a, b))
				return true;
			if(ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return false;
			return a.MouseButtons == b.MouseButtons
			       && a.KeyModifiers == b.KeyModifiers;
		}

		public static bool operator !=(MouseButtonInfo a, MouseButtonInfo b) {
			return !(a == b);
		}

		/// <summary>
		/// After the type test, Equals routes through ==, so it always agrees with the operator.
		/// </summary>
		public override bool Equals(object obj) {
			return obj != null
			       && obj is MouseButtonInfo
			       && this == (MouseButtonInfo)obj;
		}

		/// <summary>
		/// Both fields feed the XOR, so equal instances always produce equal hashes.
		/// </summary>
		public override int GetHashCode() {
			return MouseButtons.GetHashCode() ^ KeyModifiers.GetHashCode();
		}
	}

    [Serializable()]
    public sealed class ClickActionBinding {
        public readonly ClickAction ClickAction;
        public readonly MouseClickInfo ClickInfo;

        public ClickActionBinding(ClickAction clickAction, MouseClickInfo clickInfo) {
            ClickAction = clickAction;
            ClickInfo = clickInfo;
        }
    }
}
