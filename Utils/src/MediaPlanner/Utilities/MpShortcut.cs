/*
 * Holds a keyboard shortcut as an integer key code plus a ShortCutType, and turns that code into
 * readable text such as "Ctrl + 5". The class also carries an event that handlers can subscribe
 * to; CallEvent raises it. The object id and the handlers are marked NonSerialized, so a
 * deserialized instance has an empty id and no handlers.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace MediaPlanner.Utilities
{
  [Serializable()]
  public class MpShortcut
  {   
    [NonSerialized()]
    private Guid shortCutObjectId;
    private int shortCutCode;
    private ShortCutType shortCutType;

    [NonSerialized()]
    private EventHandler OnCall;

    /// <summary>
    /// If another thread changes OnCall between the read and the swap, CompareExchange returns that
    /// newer list. The loop then rebuilds from it, so no concurrent subscription is lost.
    /// </summary>
    public event EventHandler OnCallEvent
    {
      add
      {
        // ключевая идея этого метода (add) — использовать lock-free операцию InterlockedCompareExchange
        // для безопасного добавления делегата к полю-событию 
        EventHandler prevHandler;
        EventHandler currHandler = OnCall;

        do
        {
          prevHandler = currHandler;
          EventHandler newHandler = (EventHandler)Delegate.Combine(prevHandler, value);
          // поменять местами содержимое field и newHandler, 
          // только если field всё ещё содержит prevHandler
          // -> Возвращает первоначальное значение field
          currHandler = System.Threading.Interlocked.CompareExchange(ref OnCall, newHandler, prevHandler);
        } while (currHandler != prevHandler);
      }
      remove
      {
        // ключевая идея этого метода (remove) — использовать lock-free операцию InterlockedCompareExchange
        // для безопасного удаления делегата из поля-события 
        EventHandler prevHandler;
        EventHandler currHandler = OnCall;

        do
        {
          prevHandler = currHandler;
          // Removing a handler that is not in the list leaves the list unchanged, so the swap
          // still succeeds.
          EventHandler newHandler = (EventHandler)Delegate.Remove(currHandler, value);
          // поменять местами содержимое field и newHandler, 
          // только если field всё ещё содержит prevHandler
          // -> Возвращает первоначальное значение field
          currHandler = System.Threading.Interlocked.CompareExchange(ref OnCall, newHandler, prevHandler);
        } while (currHandler != prevHandler);
      }
    }

    public MpShortcut()
    {
      this.shortCutObjectId = Guid.Empty;
      // Only this constructor adds an empty handler. Instances built by the other constructors
      // start with a null OnCall, which is why CallEvent checks for null.
      this.OnCallEvent += delegate { };
    }

    public MpShortcut(int shortCutCode)
    {
      this.shortCutCode = shortCutCode;
    }

    public MpShortcut(ShortCutType shortCutType)
    {
      // If the lookup returns null, the code stays 0 but the type is still recorded.
      MpShortcut shortCut = DefaultShortcut.Get(shortCutType);
      if (shortCut != null)
      {
        this.shortCutCode = shortCut.ShortCutCode;
      }
      this.shortCutType = shortCutType;
    }

    public MpShortcut(int shortCutCode, ShortCutType shortCutType)
    {
      this.shortCutCode = shortCutCode;
      this.shortCutType = shortCutType;
    }

    public Guid ShortCutObjectId
    {
      get { return shortCutObjectId; }
      set { shortCutObjectId = value; }
    }

    public int ShortCutCode
    {
      get { return shortCutCode; }
      set { shortCutCode = value; }
    }

    public ShortCutType ShortCutType
    {
      get { return shortCutType; }
    }

    public string Description
    {
      get { return DefaultShortcut.GetName(shortCutType); }
    }

    public string ShortCut
    {
      get 
      {
        string shortCutString = string.Empty;
        // The low 16 bits hold the key. The flags 0x10000, 0x20000 and 0x40000 match the Windows
        // Forms Shift, Control and Alt modifiers, for example 0x20035 = Control | D5.
        Keys key = (Keys)(ShortCutCode & 0xFFFF);
        string keys = string.Empty;
        if ((ShortCutCode & 0x00020000) == 0x00020000)
          keys = "Ctrl";
        if ((ShortCutCode & 0x00040000) == 0x00040000)
          keys = String.IsNullOrEmpty(keys) ? "Alt" : "Alt + Ctrl";
        if ((ShortCutCode & 0x00010000) == 0x00010000)
          keys = String.IsNullOrEmpty(keys) ? "Shift" : String.Format("{0} + Shift", keys);
        // For a modifier-only key (ShiftKey, ControlKey, Menu) the result stays empty, even when
        // modifier flags are set.
        if (key != Keys.ShiftKey && key != Keys.ControlKey && key != Keys.Menu)
        {
          shortCutString = key.ToString();
          // Digit keys D0–D9 are shown as the bare digit, so D5 becomes "5", and 0x20035 yields
          // "Ctrl + 5".
          if (shortCutString.Contains("D") && shortCutString.Length == 2)
            shortCutString = shortCutString.Replace("D", "");
        }
        if (!string.IsNullOrEmpty(keys) && !string.IsNullOrEmpty(shortCutString))
          shortCutString = string.Format("{0} + {1}", keys, shortCutString);

        return shortCutString;
      }
    }

    public bool ShortcutByCode(MpShortcut shortCut)
    {
      return shortCut.ShortCutCode == this.ShortCutCode;
    }

    public bool ShortcutByType(MpShortcut shortCut)
    {
      return shortCut.ShortCutType == this.ShortCutType;
    }

    public void CallEvent()
    {
      CallEvent(this, EventArgs.Empty);
    }

    private void CallEvent(object sender, EventArgs e)
    {
      if (OnCall != null)
        OnCall(sender, e);
    }

    /// <summary>
    /// The copy carries only the code and type. It gets an empty object id and no event handlers.
    /// </summary>
    public MpShortcut CreateCopy()
    {
      return new MpShortcut(this.shortCutCode, this.shortCutType);
    }
  }
}
