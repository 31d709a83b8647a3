/*
 * Event argument types that carry the design objects involved in mouse operations: a set of moved
 * objects, a single object under the mouse, and an object together with its requested new size.
 * Each stores what its constructor receives and exposes it through a settable property whose
 * setter skips the assignment when the value is unchanged.
 */
using System;
using System.Collections.Generic;
using Solrovan.VisualDesign.ControlModel;
using System.Drawing;

namespace Solrovan.VisualDesign.Components
{
  public class MouseObjectsMovedEventArgs : EventArgs 
  { 
    #region Поля класса 
    private List<AVDesignControlObject> _MovedObjects;
    #endregion Поля класса 

    #region Конструкторы класса 
    public MouseObjectsMovedEventArgs(List<AVDesignControlObject> objects)
    {
      // The list reference is kept as given, so a handler sees any later changes made to that same
      // list.
      _MovedObjects = objects;
    }
    #endregion Конструкторы класса 

    #region Свойства класса 
    public List<AVDesignControlObject> MovedObjects
    {
      get { return _MovedObjects; }
      set
      {
        if (_MovedObjects == value)
          return;

        _MovedObjects = value;
      }
    }
    #endregion Свойства класса 
  }

  public class MouseInObjectEventArgs : EventArgs
  {
    #region Поля класса 
    private AVDesignControlObject _Object; 
    #endregion Поля класса 

    #region Конструкторы класса 
    public MouseInObjectEventArgs(AVDesignControlObject value)
    {
      _Object = value;
    }
    #endregion Конструкторы класса

    #region Свойства класса 
    public AVDesignControlObject Object
    {
      get { return _Object; }
      set
      {
        if (_Object == value)
          return;

        _Object = value;
      }
    }
    #endregion Свойства класса 
  }

  public class ObjectResizeEventArgs : EventArgs
  {

    private AVDesignControlObject _Object;
    /// <summary>
    /// Starts as an empty size, but the only constructor overwrites it with the size passed in.
    /// </summary>
    private Size _newsize = new Size();

    public ObjectResizeEventArgs(AVDesignControlObject value, Size newsize)
    {
      _Object = value;
      _newsize = newsize;
    }


    public AVDesignControlObject Object
    {
      get { return _Object; }
      set
      {
        if (_Object == value)
          return;

        _Object = value;
      }
    }

    public Size NewSize
    {
      get { return _newsize; }
      set
      {
        // Size is a value type, so this compares width and height rather than references.
        if (_newsize == value)
          return;

        _newsize = value;
      }
    }
  }

}
