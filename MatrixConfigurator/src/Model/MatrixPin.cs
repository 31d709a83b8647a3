/*
 * Represents one matrix link entry, input or output, that is loaded from and saved to a value
 * container or filled from a device pin or a virtual line. Clone makes a copy that the original
 * keeps in _clonedItems; changing Type, DeviceId, MatrixId or Name on the original then pushes the
 * new value into each clone. RemoveClonedItem breaks those links and detaches pins from a virtual
 * input group. A real Cue change is forwarded to the linked virtual line, and only output pins
 * read or write Cue in the container.
 */
using InputType = MatrixTypes.InputType;
using System;
using System.Collections.Generic;
using Solrovan;
using D3API.Common.ValueContainer;
using MatrixConfigurator.Helper;
using Solrovan.Practices.Prism.Extender;
using System.Linq.Expressions;
using ValueContainer = D3API.Common.ValueContainer;

namespace MatrixConfigurator.Model
{
  /// <summary>
  /// Представляет Link из матрицы текущей конфигурации
  /// </summary>
  public class MatrixPin : ObservableObject, IMatrixPin, IValueContainerHelper, ICloneable
  {
    /// <summary>
    /// Конструктор для загрузки с существующего контейнера
    /// </summary>
    /// <param name="cont">Контейнер со значениями для текущего элемента</param>
    /// <param name="type">Тип менабора. Может отличаться от загруженного типа VLineа</param>
    public MatrixPin(IValueContainer cont, InputType type)
      : base()
    {
      // Type is set before Load because Load reads Cue only for outputs.
      Type = type;
      if (cont != null)
        Load(cont);
    }

    /// <summary>
    /// Used by Clone, which fills the new pin through SetValues.
    /// </summary>
    internal MatrixPin() :
      base()
    {

    }

    internal MatrixPin(IVirtualLine vLine, InputType type) :
      base()
    {
      // Type must be set first, since SetValues(IVirtualLine) picks the input or output suffix
      // from it.
      Type = type;
      SetValues(vLine);
    }
    #region IValueContainerHelper Members
    /// <summary>
    /// Инициализирует значения объекта из контейнера
    /// </summary>
    /// <param name="currentNode">Значимый контейнер, содержащий данные</param>
    public void Load(IValueContainer currentNode)
    {
      this.Name = ValueContainer.VCLoader.Load(currentNode, ConstantLibrary.NameProperty, string.Empty);
      this.DeviceId = ValueContainer.VCLoader.Load(currentNode, ConstantLibrary.DeviceIdProperty, string.Empty);
      this.MatrixId = ValueContainer.VCLoader.Load(currentNode, ConstantLibrary.MatrixIdProperty, string.Empty);
      // An empty id is reported through AssertAndLog after the fields have already been assigned.
      if(string.IsNullOrEmpty(DeviceId) || string.IsNullOrEmpty(MatrixId))
        FentetorException.AssertAndLog("Empty IDs!!!!");

      if(this.Type == InputType.Output)
        this.Cue = ValueContainer.VCLoader.Load(currentNode, ConstantLibrary.CueProperty, false);
    }

    /// <summary>
    /// Сохраняет данные в значимый контейнер
    /// </summary>
    /// <param name="parentNode">Контейнер-родитель</param>
    public void Save(IValueContainer parentNode)
    {
      if (parentNode == null)
        return;
      IValueContainer current = parentNode.CreateNode(ConstantLibrary.PinProperty, string.Empty);
      current.SetValue(ConstantLibrary.NameProperty, Name);
      current.SetValue(ConstantLibrary.DeviceIdProperty, DeviceId);
      current.SetValue(ConstantLibrary.MatrixIdProperty, MatrixId);

      // Cue is written only when true on an output, so a false Cue is stored by its absence and
      // Load's false default restores it.
      if(this.Type == InputType.Output && this.Cue)
        current.SetValue(ConstantLibrary.CueProperty, Cue);
    }
    #endregion
    #region Properties
    /// <summary>
    /// Вход/Выход пина MatrixClass-а
    /// </summary>
    public InputType Type
    {
      get
      {
        return _type;
      }
      set
      { 
        // Propagates only on a real change; each clone's setter then pushes to that clone's own
        // clones in turn.
        if(SetProperty<InputType>(ref _type, value, ConstantLibrary.TypeProperty))
        {
          foreach (MatrixPin clone in _clonedItems)
            clone.Type = _type;
        }
      }
    }

    /// <summary>
    /// Уникальный идентификатор вход-выхода
    /// </summary>
    public string DeviceId
    {
      get
      {
        return _deviceID;
      }
      set
      {
        if (SetProperty<string>(ref _deviceID, value, ConstantLibrary.DeviceIdProperty))
        {
          foreach (MatrixPin clone in _clonedItems)
            clone.DeviceId = _deviceID;
        }
      }
    }

    /// <summary>
    /// ID в Matrix
    /// </summary>
    public string MatrixId
    {
      get
      {
        return _matrixId;
      }
      set
      { 
        if(SetProperty<string>(ref _matrixId, value, ConstantLibrary.MatrixIdProperty))
        {
          foreach (MatrixPin clone in _clonedItems)
            clone.MatrixId = _matrixId;
        }
      }
    }
    
    /// <summary>
    /// Имя вход-выхода, используется для отображения в UI
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      { 
        if(SetProperty<string>(ref _name, value, ConstantLibrary.NameProperty))
        {
          foreach (MatrixPin clone in _clonedItems)
            clone.Name = _name;
        }
      }
    }

    /// <summary>
    /// Для выхода, для связи с входом
    /// </summary>
    public bool Cue
    {
      get
      {
        return _cue;
      }
      set
      {
        // Returns on an unchanged value, so the virtual line is written only on a real change.
        if (!SetProperty<bool>(ref _cue, value, ConstantLibrary.CueProperty))
          return;

        if(_iVirtualLine != null)
          _iVirtualLine.Cue = value;
      }
    }
    private bool _isReadOnly;
    public bool IsReadOnly { get => _isReadOnly; set => _isReadOnly = value; }
    #endregion
    #region Methods
    /// <summary>
    /// Задает новые значения на основе переданных в качестве параметра
    /// </summary>
    /// <param name="pin"></param>
    public void SetValues(IDevicePin pin)
    { 
      // Name shows the device id, and MatrixId prefixes it: device id "X" gives MatrixId "mx_X".
      this.Name = pin.DeviceId;
      this.Type = pin.Type;
      string suffix = pin.Type.GetDescription();
      this.DeviceId = pin.DeviceId;
      this.MatrixId = string.Format("mx_{0}", pin.DeviceId);
    }

    /// <summary>
    /// Задает новые значения на основе переданных в качестве параметра
    /// </summary>
    public void SetValues(IMatrixPin pin)
    {
      this.Name = pin.Name;
      this.Type = pin.Type;
      this.DeviceId = pin.DeviceId;
      this.MatrixId = pin.MatrixId;
      this.Cue = pin.Cue;
      this.IsReadOnly = pin.IsReadOnly;
      // The cast requires the source to be a MatrixPin; any other IMatrixPin implementation throws
      // InvalidCastException.
      this.IVirtualLine = ((MatrixPin)pin).IVirtualLine;
    }

    /// <summary>
    /// Возвращает или устанавливает ссылку на текущий объект из списка VirtualLinesList
    /// </summary>
    public IVirtualLine IVirtualLine
    {
      get
      { 
        return _iVirtualLine;
      }
      set
      { 
        _iVirtualLine = value; 
      }
    }

    public void SetValues(IVirtualLine vLine)
    {
      string suffix;
      // The suffix depends on this pin's current Type, so Type must be set before calling.
      if (Type == InputType.Input)
      {
        suffix = vLine.SuffixIn;
      }
      else
      {
        suffix = vLine.SuffixOut;
        // Writes the field directly, so no Cue notification is raised and nothing is pushed back
        // to vLine.
        this._cue = vLine.Cue;
      }
      this.Name = vLine.Name;
      // Both ids are the line's MatrixId plus the suffix, e.g. "L1" with suffix "_in" gives
      // "L1_in" for each.
      this.MatrixId = this.DeviceId = vLine.MatrixId + suffix;
      IVirtualLine = vLine;
    }

    /// <summary>
    /// Удаляет из списка клонированных объектов
    /// </summary>
    /// <param name="pin"></param>
    public void RemoveClonedItem(MatrixPin pin)
    {
      if (pin == null)
        return;
      // Removing this pin itself detaches every clone one by one, and the recursive call also
      // takes each clone out of its virtual input group.
      if (pin == this)
        while(_clonedItems.Count > 0)
        {
          MatrixPin tmp = _clonedItems[0];
          _clonedItems.Remove(tmp);
          RemoveClonedItem(tmp);
        }

      // When the pin's line is a VirtualInputGroup, the pin also leaves that group's Inputs,
      // including when it is this pin.
      if (pin.IVirtualLine is VirtualInputGroup)
      { 
        VirtualInputGroup vig = (VirtualInputGroup)pin.IVirtualLine;
        vig.Inputs.Remove(pin);        
      }
        
      _clonedItems.Remove(pin);
    }
    #endregion

    #region ICloneable Members

    public object Clone()
    {
      MatrixPin pin = new MatrixPin();
      // The clone is added to _clonedItems only after SetValues has filled it, and from then on it
      // follows this pin's Name, Type, DeviceId and MatrixId.
      pin.Parent = this;
      pin.SetValues(this);
      this._clonedItems.Add(pin);
      return pin;
    }

    #endregion

    #region Fields
    //локальные переменные
    private InputType _type;
    private string _deviceID;
    private string _matrixId;
    private string _name;
    private bool _cue;
    private IVirtualLine _iVirtualLine;
    public MatrixPin Parent;
    /// <summary>
    /// Clones made by Clone that receive propagated property changes; RemoveClonedItem removes
    /// entries.
    /// </summary>
    private List<MatrixPin> _clonedItems = new List<MatrixPin>();
    #endregion
  }
}
