/*
 * Draws a bordered strip split into equal-width buttons, each with text, an enabled flag and a
 * Done or Waiting tint, and raises a button's Click when the left mouse button is released over
 * it. ButtonList keeps each ProgressButton's index field equal to its list position, so IndexOf is
 * a field read and -1 marks a button that is in no list. The mouse handlers move hover, pushed and
 * captured indices between buttons and repaint only the affected rectangles. Brushes and the font
 * are created lazily and discarded on size or style changes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace storm.controls
{
  /// <summary>
  /// Provides a simple progress indicator, with text and optional click actions.
  /// </summary>
  public class ProgressControl : Control
  {
    public ProgressControl()
    {
      // The list needs its owner so that every change can reset hoverButton and repaint the
      // control.
      buttons = new ButtonList(this);
      DoubleBuffered = true;

      format = new StringFormat();
      format.Alignment = StringAlignment.Center;
      // NoWrap keeps each label on one line, and the ellipsis trimming shortens text that is wider
      // than its button.
      format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
      format.LineAlignment = StringAlignment.Center;
      format.Trimming = StringTrimming.EllipsisCharacter;
    }

    /// <summary>
    /// Creates a button.
    /// </summary>
    public IProgressButton CreateButton() { return new ProgressButton(this); }

    /// <summary>
    /// The buttons shown by this control.
    /// </summary>
    public IList<IProgressButton> Buttons { get { return buttons; } }

    /// <summary>
    /// Only accepts ProgressButton instances created by the same control. Insert, RemoveAt and
    /// Clear rewrite the index fields of the affected buttons.
    /// </summary>
    private sealed class ButtonList : IList<IProgressButton>
    {
      private readonly ProgressControl owner;
      public ButtonList(ProgressControl owner) { this.owner = owner; }

      private readonly List<ProgressButton> list = new List<ProgressButton>();

      #region IList<ProgressButton> Members

      /// <summary>
      /// Returns -1 for other IProgressButton implementations and for buttons owned by another
      /// control. Otherwise it returns the stored index, which is -1 while the button is not
      /// listed.
      /// </summary>
      public int IndexOf(IProgressButton item)
      {
        if (!(item is ProgressButton)) { return -1; }        
        ProgressButton b = (ProgressButton)item;
        if (b.owner != owner) { return -1; }
        return b.index;
      }

      public void Insert(int index, IProgressButton item)
      {
        if (!(item is ProgressButton)) { throw new ArgumentException("Invalid button specified."); }
        ProgressButton b = (ProgressButton)item;
        // A button whose index is not -1 is already listed, so it cannot be inserted a second
        // time.
        if (b.owner != owner || b.index != -1) { throw new ArgumentException("Invalid button specified."); }

        b.index = index;
        // Later buttons shift up before the insert. For example, inserting at 1 into a, b, c
        // renumbers b to 2 and c to 3, and the new button gets 1.
        for (int i = index; i < list.Count; i++) { list[i].index++; }

        list.Insert(index, b);
        // Indices have shifted, so the hover index no longer points at the same button.
        owner.hoverButton = -1;
        owner.Invalidate();
      }

      public void RemoveAt(int index)
      {
        for (int i = index + 1; i < list.Count; i++) { list[i].index--; }
        // Resetting the index to -1 lets the removed button be inserted again and stops its
        // setters from invalidating.
        list[index].index = -1;
        list.RemoveAt(index);
        owner.hoverButton = -1;
        owner.Invalidate();
      }

      public IProgressButton this[int index]
      {
        get { return list[index]; }
        // A replacement is a removal followed by an insert at the same position.
        set { RemoveAt(index); Insert(index, value); }
      }

      #endregion

      #region ICollection<ProgressButton> Members

      public void Add(IProgressButton item) { Insert(Count, item); }

      public void Clear()
      {
        // Every button is marked unlisted before the list is emptied.
        foreach (ProgressButton b in list) { b.index = -1; }
        list.Clear();
        owner.hoverButton = -1;
        owner.Invalidate();
      }

      public bool Contains(IProgressButton item) { return IndexOf(item) != -1; }

      public void CopyTo(IProgressButton[] array, int arrayIndex)
      {
        for (int i = 0; i < Count; i++) { array[arrayIndex + i] = this[i]; }
      }

      public int Count { get { return list.Count; } }

      public bool IsReadOnly { get { return false; } }

      public bool Remove(IProgressButton item)
      {
        if (!Contains(item)) { return false; }
        RemoveAt(IndexOf(item));
        return true;
      }

      #endregion

      #region IEnumerable<ProgressButton> Members

      /// <summary>
      /// Reads by position on each step, so it sees the list as it stands at each call.
      /// </summary>
      public IEnumerator<IProgressButton> GetEnumerator()
      {
        for (int i = 0; i < Count; i++) { yield return this[i]; }
      }

      #endregion

      #region IEnumerable Members

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

      #endregion
    }

    private ButtonList buttons;

    /// <summary>
    /// Represents a clickable progress button.
    /// </summary>
    private sealed class ProgressButton : IProgressButton
    {
      public readonly ProgressControl owner;

      public ProgressButton(ProgressControl owner) { this.owner = owner; }

      /// <summary>
      /// Holds the button's position in the owner's list, or -1 while the button is not listed.
      /// ButtonList keeps this value current.
      /// </summary>
      public int index = -1;

      private EventHandler clickEvent;
      public event EventHandler Click
      {
        add { clickEvent += value; }
        remove { clickEvent -= value; }
      }

      private string text;
      public string Text
      {
        get { return text; }
        set
        {
          if (text == value) { return; }
          text = value;
          // Only listed buttons are repainted, because GetButtonBounds throws for a button with no
          // index. The early return skips repainting when the value is unchanged.
          if (index != -1) { owner.InvalidateButton(this); }
        }
      }

      private bool enabled;
      public bool Enabled
      {
        get { return enabled; }
        set
        {
          if (enabled == value) { return; }
          enabled = value;
          if (index != -1) { owner.InvalidateButton(this); }
        }
      }

      private ProgressStatus status;
      public ProgressStatus Status
      {
        get { return status; }
        set
        {
          if (status == value) { return; }
          status = value;
          if (index != -1) { owner.InvalidateButton(this); }
        }
      }

      /// <summary>
      /// Called only from OnMouseUp.
      /// </summary>
      public void RaiseClick() { if (clickEvent != null) { clickEvent(this, EventArgs.Empty); } }
    }
    
    /// <summary>
    /// Gets the bounds of a button.
    /// </summary>
    private Rectangle GetButtonBounds(IProgressButton button)
    {
      int index = buttons.IndexOf(button);
      if (index == -1) { throw new Exception("Internal error"); }

      int left, right;

      // One pixel is reserved on each side for the outer border drawn in OnPaint. Integer division
      // spreads the remainder across the buttons. For example, a width of 202 leaves 200 pixels;
      // with 3 buttons the edges fall at 0, 66, 133 and 200, and each is shifted right by 1.
      int width = ClientSize.Width - 2;
      left = width * index / buttons.Count;
      right = width * (index + 1) / buttons.Count;

      return Rectangle.FromLTRB(left + 1, 1, right + 1, ClientSize.Height - 1);
    }

    /// <summary>
    /// Insets the button by 2 pixels on every side. This smaller rectangle is used for the
    /// highlight, the text and hit testing, so the gaps between buttons do not respond to the
    /// mouse.
    /// </summary>
    private Rectangle GetActiveButtonBounds(IProgressButton button)
    {
      Rectangle bounds = GetButtonBounds(button);
      bounds.X += 2;
      bounds.Y += 2;
      bounds.Width -= 4;
      bounds.Height -= 4;
      return bounds;
    }

    private void InvalidateButton(IProgressButton button)
    {
      Rectangle bounds = GetButtonBounds(button);
      Invalidate(bounds);
    }

    private StringFormat format = new StringFormat();
    
    /// <summary>
    /// All three are indices into buttons, with -1 meaning none. capturedButton is set while the
    /// left button is held after a press on a button.
    /// </summary>
    private int capturedButton = -1;
    private int hoverButton = -1;
    private int pushedButton = -1;

    private Font font = new Font(SystemFonts.DefaultFont, FontStyle.Regular);
    private SolidBrush doneBrush = null;
    private SolidBrush waitingBrush = null;

    /// <summary>
    /// These gradients run from the top of the control to Height, so they must be rebuilt when the
    /// size changes.
    /// </summary>
    private LinearGradientBrush hoverBrush = null;
    private LinearGradientBrush pushedBrush = null;

    /// <summary>
    /// Paints a single button.
    /// </summary>
    private void PaintButton(Graphics graphics, IProgressButton button)
    {
      int index = buttons.IndexOf(button);
      if (index == -1) { throw new Exception("Internal error"); }

      Rectangle bounds = GetButtonBounds(button);

      // The status tint fills the whole segment. Other status values leave it blank.
      switch (button.Status)
      {
        case ProgressStatus.Done:
          graphics.FillRectangle(DoneBrush, bounds);
          break;
        case ProgressStatus.Waiting:
          graphics.FillRectangle(WaitingBrush, bounds);
          break;
      }
      bounds = GetActiveButtonBounds(button);

      // The pushed look takes priority over hover, and disabled buttons get neither.
      if (index == pushedButton && button.Enabled)
      {
        graphics.FillRectangle(PushedBrush, bounds);
        ControlPaint.DrawBorder(graphics, bounds, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
      }
      else if (index == hoverButton && button.Enabled)
      {
        graphics.FillRectangle(HoverBrush, bounds);
        ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.RaisedInner);
      }

      // The clip is saved and restored so that it does not carry over into the next button's
      // painting.
      GraphicsState state = graphics.Save();
      graphics.IntersectClip(bounds);
      graphics.DrawString(button.Text, Font, button.Enabled ? SystemBrushes.WindowText : SystemBrushes.GrayText, bounds, format);
      graphics.Restore(state);
    }

    #region Control events

    protected override void OnPaint(PaintEventArgs e)
    {
      e.Graphics.Clear(SystemColors.Window);
      // This one-pixel frame is the border that GetButtonBounds leaves room for.
      e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);

      if (buttons.Count != 0)
      {
        foreach (ProgressButton b in buttons) { PaintButton(e.Graphics, b); }
      }

      base.OnPaint(e);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      // Every button width changes with the size, and the gradient brushes depend on Height, so
      // the brushes are dropped and the whole control is repainted.
      DiscardResources();
      Invalidate();
      base.OnSizeChanged(e);
    }

    /// <summary>
    /// Gets the button located under the specified point within the control, or -1 if there's no button there.
    /// </summary>
    private int SearchButton(Point pt)
    {
      for (int i = 0; i < buttons.Count; i++)
      {
        if (GetActiveButtonBounds(buttons[i]).Contains(pt)) { return i; }
      }
      return -1;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      int newHoverButton = SearchButton(new Point(e.X, e.Y));
      // While a button is captured, hover stays on it even when the pointer moves elsewhere. Both
      // the old and the new hover button are repainted.
      if (capturedButton != -1) { newHoverButton = capturedButton; }
      if (newHoverButton != hoverButton)
      {
        if (hoverButton != -1) { InvalidateButton(buttons[hoverButton]); }
        hoverButton = newHoverButton;
        if (hoverButton != -1) { InvalidateButton(buttons[hoverButton]); }

      }
      base.OnMouseMove(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      // Hover is kept while a button is captured, so a pressed button stays highlighted when the
      // pointer leaves the control.
      if (capturedButton == -1)
      {
        if (hoverButton != -1) { InvalidateButton(buttons[hoverButton]); }
        hoverButton = -1;
      }
      base.OnMouseLeave(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // A press only counts when it starts over an enabled or disabled button with the left mouse
      // button. Capture routes the matching mouse-up here even if the pointer leaves the control.
      if (hoverButton != -1 && e.Button == MouseButtons.Left)
      {
        pushedButton = hoverButton;
        capturedButton = hoverButton;
        InvalidateButton(buttons[hoverButton]);
        Capture = true;
      }
      base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (pushedButton != -1 && e.Button == MouseButtons.Left)
      {
        ProgressButton b = (ProgressButton)buttons[pushedButton];
        // A click needs the release to happen inside the same button's active area and the button
        // to be enabled. Dragging off the button and releasing cancels the click.
        bool click = GetActiveButtonBounds(b).Contains(e.X, e.Y) && b.Enabled;

        InvalidateButton(b);
        capturedButton = -1;
        pushedButton = -1;
        Capture = false;
        // The pressed state is cleared before the click is raised, so a handler that changes the
        // buttons finds no stale pushed or captured index.
        if (click) { b.RaiseClick(); }
      }
      base.OnMouseUp(e);
    }
    #endregion

    #region Resources

    /// <summary>
    /// Setting each field to null makes the lazy getters below create fresh objects on their next
    /// use.
    /// </summary>
    private void DiscardResources()
    {
      if (hoverBrush != null) hoverBrush.Dispose();
      if (pushedBrush != null) pushedBrush.Dispose();
      if (font != null) font.Dispose();
      if (doneBrush != null) doneBrush.Dispose();
      if (waitingBrush != null) waitingBrush.Dispose();

      hoverBrush = null;
      pushedBrush = null;
      font = null;
      doneBrush = null;
      waitingBrush = null;
    }

    private Font Font
    {
      get
      {
        if (font == null) { font = new Font(SystemFonts.DefaultFont, FontStyle.Regular); }
        return font;
      }
    }
    private Brush DoneBrush
    {
      get
      {
        // An alpha of 48 makes the tint translucent, so the text stays readable.
        if (doneBrush == null) { doneBrush = new SolidBrush(Color.FromArgb(48, Color.Green)); }
        return doneBrush;
      }
    }

    private Brush WaitingBrush
    {
      get
      {
        if (waitingBrush == null) { waitingBrush = new SolidBrush(Color.FromArgb(48, Color.Red)); }
        return waitingBrush;
      }
    }

    private Brush HoverBrush
    {
      get
      {
        if (hoverBrush == null)
        {
          hoverBrush = new LinearGradientBrush(Point.Empty, new Point(0, Height), Color.FromArgb(64, SystemColors.Window), Color.FromArgb(16, SystemColors.WindowText));
        }
        return hoverBrush;
      }
    }

    private Brush PushedBrush
    {
      get
      {
        if (pushedBrush == null)
        {
          pushedBrush = new LinearGradientBrush(Point.Empty, new Point(0, Height), Color.FromArgb(64, SystemColors.WindowText), Color.FromArgb(16, SystemColors.Window));
        }
        return pushedBrush;
      }
    }

    protected override void OnStyleChanged(EventArgs e)
    {
      // The brushes read system colours only when they are created, so dropping them picks up the
      // new values on the next paint.
      DiscardResources();
      base.OnStyleChanged(e);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        DiscardResources();
        // The string format is released only here, when the control itself is disposed.
        format.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
  }
}
