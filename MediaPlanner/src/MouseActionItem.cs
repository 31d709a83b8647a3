/*
 * Models a named mouse action and the list of click combinations bound to it. Each combination is
 * a MouseActionItemDetail, an immutable value of double-click flag, modifier keys and buttons,
 * compared by value. The abstract item keeps its combinations in a DetailList, which calls back
 * RefreshContent after every change. MouseClickActionItem uses that callback to write the whole
 * list back, through reflection, into a property holding an ImmutableList of MouseClickInfo.
 * BindToProperty must be called first; until then changes stay in the list only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using storm.controls;
using storm.controls.planningGrid;

namespace MediaPlanner
{
	internal abstract class MouseActionItem
	{
		public MouseActionItem(string name)
		{
			this.name = name;
			this.clicks = new DetailList(this);
		}

		public string Name {get{return name;}}
		public IList<MouseActionItemDetail> Clicks {get{return clicks;}}
		/// <summary>
		/// Hook run after each change made through Clicks; derived classes push the new list
		/// wherever it belongs.
		/// </summary>
		protected abstract void RefreshContent();

		readonly DetailList clicks;
		readonly string name;

		public abstract bool AllowDoubleClick { get; }
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Reads pass straight to the inner List; each write calls owner.RefreshContent once it is
		/// done.
		/// </summary>
		class DetailList : IList<MouseActionItemDetail>
		{
			public DetailList(MouseActionItem owner)
			{
				this.owner = owner;
			}

			public int IndexOf(MouseActionItemDetail item)
			{
				return data.IndexOf(item);
			}

			public void Insert(int index, MouseActionItemDetail item)
			{
				data.Insert(index, item);
				owner.RefreshContent();
			}

			public void RemoveAt(int index)
			{
				data.RemoveAt(index);
				owner.RefreshContent();
			}

			public MouseActionItemDetail this[int index]
			{
				get
				{
					return data[index];
				}
				set
				{
					// This uses the value-comparing operator, so assigning an equal detail does
					// not trigger a refresh.
					if (data[index] == value)
						return;
					data[index] = value;
					owner.RefreshContent();
				}
			}

			public void Add(MouseActionItemDetail item)
			{
				// Appending goes through Insert at Count, so Add refreshes exactly once.
				this.Insert(this.Count, item);
			}

			public void Clear()
			{
				data.Clear();
				owner.RefreshContent();
			}

			public bool Contains(MouseActionItemDetail item)
			{
				return data.Contains(item);
			}

			public void CopyTo(MouseActionItemDetail[] array, int arrayIndex)
			{
				data.CopyTo(array, arrayIndex);
			}

			public int Count
			{
				get {return data.Count;}
			}

			public bool IsReadOnly
			{
				get {return false;}
			}

			public bool Remove(MouseActionItemDetail item)
			{
				// List.IndexOf uses the overridden Equals, so Remove drops the first value-equal
				// detail, not necessarily the same instance.
				int index = this.IndexOf(item);
				if (index == -1)
					return false;
				this.RemoveAt(index);
				return true;
			}

			public IEnumerator<MouseActionItemDetail> GetEnumerator()
			{
				return data.GetEnumerator();
			}
			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			readonly MouseActionItem owner;
			readonly List<MouseActionItemDetail> data = new List<MouseActionItemDetail>();
		}
	}
	internal class MouseActionItemDetail
	{
		public readonly bool IsDoubleClick;
		public readonly Keys ModifierKeys;
		public readonly System.Windows.Forms.MouseButtons Buttons;

		public MouseActionItemDetail(bool isDoubleClick, Keys modifierKeys, System.Windows.Forms.MouseButtons buttons)
		{
			this.IsDoubleClick = isDoubleClick;
			this.ModifierKeys = modifierKeys;
			this.Buttons = buttons;
		}

		/// <summary>
		/// Two references to the same object, or two nulls, are equal; exactly one null is unequal;
		/// otherwise all three fields must match.
		/// </summary>
		public static bool operator ==(MouseActionItemDetail a, MouseActionItemDetail b)
		{
			if (object.ReferenceEquals(a, b))
				return true;
			if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
				return false;
			return
				a.IsDoubleClick == b.IsDoubleClick &&
				a.ModifierKeys == b.ModifierKeys &&
				a.Buttons == b.Buttons;
		}
		public static bool operator !=(MouseActionItemDetail a, MouseActionItemDetail b)
		{
			return !(a == b);
		}
		public override bool Equals(object obj)
		{
			return obj is MouseActionItemDetail && ((MouseActionItemDetail)obj) == this;
		}
		public override int GetHashCode()
		{
			// A constant hash stays consistent with value equality, since equal details always get
			// equal hashes.
			return 0;
		}
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Example: Control|Shift with a double left click gives "Ctrl + Shift + " then the
			// double-click text, a space and the left-button text.
			if (ModifierKeys != Keys.None)
			{
				if ((ModifierKeys & Keys.Control) != Keys.None)
					sb.Append("Ctrl + ");
				if ((ModifierKeys & Keys.Alt) != Keys.None)
					sb.Append("Alt + ");
				if ((ModifierKeys & Keys.Shift) != Keys.None)
					sb.Append("Shift + ");
			}
			if (IsDoubleClick)
				sb.Append(Properties.Resources.Str_DoubleClick);
			else
				sb.Append(Properties.Resources.Str_SingleClick);
			sb.Append(" ");
			// Buttons must match one button exactly; None or a combination adds no button text
			// after the space.
			if (Buttons == System.Windows.Forms.MouseButtons.Left)
				sb.Append(Properties.Resources.Str_LeftMouseButton);
			else if (Buttons == System.Windows.Forms.MouseButtons.Right)
				sb.Append(Properties.Resources.Str_RightMouseButton);
			else if (Buttons == System.Windows.Forms.MouseButtons.Middle)
				sb.Append(Properties.Resources.Str_MiddleMouseButton);

			return sb.ToString();
		}
	}

	internal class MouseClickActionItem : MouseActionItem
	{
		public MouseClickActionItem(string name) : base(name) { }

		/// <summary>
		/// Loads the current clicks from the named property. The suppress flag stops Clear and each
		/// Add from writing a half-built list back.
		/// </summary>
		public void BindToProperty(object editingObject, string name)
		{
			suppressRefreshContent = true;
			this.editingObject = editingObject;
			this.editingProperty = editingObject.GetType().GetProperty(name);
			this.Clicks.Clear();
			// The property must hold an ImmutableList of MouseClickInfo; any other type makes this
			// cast throw.
			ImmutableList<MouseClickInfo> value = (ImmutableList<MouseClickInfo>)editingProperty.GetValue(editingObject, new object[] { });
			foreach (MouseClickInfo clickInfo in value)
				this.Clicks.Add(new MouseActionItemDetail(clickInfo.IsDoubleClick, clickInfo.ModifierKeys, clickInfo.MouseButtons));
			suppressRefreshContent = false;
		}
		/// <summary>
		/// Before binding, or while binding runs, this returns without writing.
		/// </summary>
		protected override void RefreshContent()
		{
			if (editingObject == null || editingProperty == null || suppressRefreshContent)
				return;
			List<MouseClickInfo> data = new List<MouseClickInfo>();
			foreach (MouseActionItemDetail detail in Clicks)
				data.Add(new MouseClickInfo(detail.IsDoubleClick, detail.Buttons, detail.ModifierKeys));
			// Each single change replaces the property value with a new list built from all
			// current clicks.
			editingProperty.SetValue(editingObject, new ImmutableList<MouseClickInfo>(data), new object[] { });
		}

		public override bool AllowDoubleClick
		{
			get { return true; }
		}

		object editingObject;
		PropertyInfo editingProperty;
		bool suppressRefreshContent;
	}
}
