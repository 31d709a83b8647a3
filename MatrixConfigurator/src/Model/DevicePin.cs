/*
 * Models one physical input or output pin of a node and moves its settings between a value
 * container and observable properties. Load reads each field with a default for a missing key, and
 * Save writes the fields back under a new child container. SetValues copies another pin's values
 * through the property setters, so change notifications fire. The pin keeps a fixed reference to
 * its owning AxiaNode, whose Id feeds the generated DeviceId when none is stored. The Type and
 * Number setters also announce a DeviceId change, because that generated id depends on them.
 */
using InputType = MatrixTypes.InputType;
using System;
using Solrovan;
using MatrixConfigurator.Helper;
using Solrovan.Practices.Prism.Extender;
using D3API.Common.ValueContainer;
using System.Linq.Expressions;
using ValueContainer = D3API.Common.ValueContainer;

namespace MatrixConfigurator.Model
{
  /// <summary>
  /// Представляет "физический" вход-выход, который
  /// назодится целиком внутри Axia-нода
  /// </summary>
  public class DevicePin : ObservableObject, IDevicePin, ISetValues<IDevicePin>, IValueContainerHelper, ICloneable
  {
    //константы для параметров в ValueContainer'e
    const double _minusOne = -1.0;
    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public DevicePin(AxiaNode parentNode)
      : base()
    {
      // The field is readonly, so the parent is set only here and cannot change afterwards.
      _parent = parentNode;
    }

    /// <summary>
    /// Конструктор для загрузки с существующего контейнера
    /// </summary>
    /// <param name="cont">Контейнер со значениями для текущего входа-выхода</param>
    public DevicePin(IValueContainer cont, AxiaNode parentNode) : this(parentNode)
    {
      // With a null container every field keeps its declared initial value, e.g. DetectTreshold
      // -60 and DetectOffTime 10.
      if (cont != null)
        Load(cont);
    }
    #region IValueContainerHelper Members
    /// <summary>
    /// Инициализирует значения объекта из контейнера
    /// </summary>
    /// <param name="cont">Значимый контейнер, содержащий данные</param>
    public void Load(IValueContainer cont)
    {
      this.DeviceId = ValueContainer.VCLoader.Load(cont, ConstantLibrary.IdProperty, string.Empty);
      this.Number = ValueContainer.VCLoader.Load(cont, "Num", -1);
      // The type string is lower-cased before comparing, so "in", "IN" or "In" give Input; any
      // other text, including an empty or missing value, gives Output.
      this.Type = ValueContainer.VCLoader.Load(cont, ConstantLibrary.TypeProperty, string.Empty).ToLower() == "in" ? InputType.Input : InputType.Output;
      int loadingDBNotNull;
      double loadingDB;
     // The threshold is read first under DetectThresholdCorrectProp with -1 as the missing marker,
     // so a stored value of exactly -1 counts as missing.
     this.DetectTreshold = loadingDB = ValueContainer.VCLoader.Load(cont, ConstantLibrary.DetectThresholdCorrectProp, _minusOne);
      if (loadingDB == -1)
      {
        // Falls back to the DetectTresholdProperty key, again treating -1 as absent.
        this.DetectTreshold = loadingDB = ValueContainer.VCLoader.Load(cont, ConstantLibrary.DetectTresholdProperty, _minusOne);
        if (loadingDB == -1)
        {
          // When neither key yields anything but -1, the threshold becomes -60, matching the
          // field's initial value.
          this.DetectTreshold = -60;
        }
      }
      this.DetectOffTime = ValueContainer.VCLoader.Load(cont, ConstantLibrary.DetectOffTimeProperty, 10.0);
      this.ClipDetectOffTime = ValueContainer.VCLoader.Load(cont, ConstantLibrary.ClipDetectOffTimeProperty, 3.0);
      this.ClipDetectThreshold = ValueContainer.VCLoader.Load(cont, ConstantLibrary.ClipDetectThresholdProperty, -9.0);
      // The flag is stored as an integer; a value above 1 is passed to AssertAndLog.
      if ((loadingDBNotNull = ValueContainer.VCLoader.Load(cont, ConstantLibrary.ClearDisabledMetersProperty, 0)) > 1)
        FentetorException.AssertAndLog("ClearDisabledMeters can not be great then 1");
      // Only exactly 1 gives true, so 0, 2 or a negative value all give false.
      this.ClearDisabledMeters = loadingDBNotNull == 1 ? true : false;
    }

    /// <summary>
    /// Сохраняет данные в значимый контейнер
    /// </summary>
    /// <param name="parentNode">Контейнер-родитель</param>
    public void Save(IValueContainer parentNode)
    {
      // The child is named by PinProperty, the same name AxiaNode.Load looks for when reading pins
      // back; parentNode is used without a null check.
      IValueContainer current = parentNode.CreateNode(ConstantLibrary.PinProperty, string.Empty);
      // DeviceId goes through the getter, so a pin with no stored id saves its generated id.
      current.SetValue(ConstantLibrary.IdProperty, DeviceId);
      current.SetValue("Num", Number);
      current.SetValue(ConstantLibrary.TypeProperty, Type.GetDescription());
      // The threshold is saved only under DetectThresholdCorrectProp, the key Load tries first.
      current.SetValue(ConstantLibrary.DetectThresholdCorrectProp, DetectTreshold);
      current.SetValue(ConstantLibrary.DetectOffTimeProperty, DetectOffTime);
      current.SetValue(ConstantLibrary.ClipDetectOffTimeProperty, ClipDetectOffTime);
      current.SetValue(ConstantLibrary.ClipDetectThresholdProperty, ClipDetectThreshold);
      // Saved as 1 or 0 to match the integer reading in Load.
      current.SetValue(ConstantLibrary.ClearDisabledMetersProperty, ClearDisabledMeters ? 1 : 0);
    }
    #endregion
    #region ISetValues<IDevicePin> Members
    /// <summary>
    /// Ссылка на родительский Axia-нод
    /// </summary>
    public AxiaNode Parent
    {
      get
      {
        return _parent;
      }
    }

    /// <summary>
    /// Уникальный ID вход-выхода в формате:
    /// [X]_IdOfNode_Number, где X - тип (input|output)
    ///
    /// Это значение используется системой для упровления
    /// девайсами и сопоставления с матрицей
    /// </summary>
    public string DeviceId
    {
      get
      {
        // With no stored id, builds the type description, the parent node's Id and the number
        // padded to two digits, joined by underscores: number 3 on node "n1" ends in "_n1_03".
        if (string.IsNullOrEmpty(_deviceID))
          return string.Format("{0}_{1}_{2:D2}", Type.GetDescription(), Parent.Id, Number);

        return _deviceID;
      }
      private set
      {
        // Assigns without raising PropertyChanged.
        if (_deviceID != value)
        {
          _deviceID = value;
        }
      }
    }

    /// <summary>
    /// Тип вход-выход [Input|Output]
    /// </summary>
    public InputType Type
    {
      get
      {
        return _type;
      }
      set
      {
        // SetProperty returns true only on a real change; DeviceId is then announced as well,
        // since the generated id includes the type.
        if (SetProperty<InputType>(ref _type, value, ConstantLibrary.TypeProperty))
          RaisePropertyChanged(ConstantLibrary.DeviceIdProperty);
      }
    }

    /// <summary>
    /// Порядковый номер вход-выхода, отсчитывается в пределах одного нода
    /// </summary>
    public int Number
    {
      get
      {
        return _number;
      }
      set
      {
        // The generated DeviceId includes the number, so a real change announces DeviceId too.
        if (SetProperty<int>(ref _number, value, ConstantLibrary.NumberProperty))
          RaisePropertyChanged(ConstantLibrary.DeviceIdProperty);
      }
    }

    /// <summary>
    /// Порог детекции для текущего physical-пина
    /// </summary>
    public double DetectTreshold
    {
      get { return _detectTreshold; }
      set
      {
        SetProperty<double>(ref _detectTreshold, value, ConstantLibrary.DetectTresholdProperty);
      }
    }

    /// <summary>
    /// Задержка сигнала для вход-выхода
    /// </summary>
    public double DetectOffTime
    {
      get { return _detectOffTime; }
      set
      {
        SetProperty<double>(ref _detectOffTime, value, ConstantLibrary.DetectOffTimeProperty);
      }
    }

    /// <summary>
    /// Задержка сигнала для вход-выхода
    /// </summary>
    public double ClipDetectOffTime
    {
      get { return _clipDetectOffTime; }
      set
      {
        SetProperty<double>(ref _clipDetectOffTime, value, ConstantLibrary.ClipDetectOffTimeProperty);
      }
    }

    /// <summary>
    /// Порог детекции для превышения 0dBfs
    /// </summary>
    public double ClipDetectThreshold
    {
      get { return _clipDetectThreshold; }
      set
      {
        SetProperty<double>(ref _clipDetectThreshold, value, ConstantLibrary.ClipDetectThresholdProperty);
      }
    }

    /// <summary>
    /// Отслеживать отключение линии и показывать ли об этом в статусе
    /// </summary>
    public bool ClearDisabledMeters
    {
      get { return _clearDisabledMeters; }
      set 
      { 
        SetProperty<bool>(ref _clearDisabledMeters, value, ConstantLibrary.ClearDisabledMetersProperty); 
      }
    }
    #endregion
    #region ICloneable Members

    public object Clone()
    {
      // Shallow copy: the clone shares the same parent node and copies every value field,
      // including any stored _deviceID.
      return base.MemberwiseClone();
    }
    #endregion
    #region ISetValues<IDevicePin> Members

    public void SetValues(IDevicePin values)
    {
      // The source's DeviceId getter may return a generated id; storing it here fixes it, so this
      // pin's id no longer follows its own Type, Number or parent Id.
      this.DeviceId = values.DeviceId;
      this.Type = values.Type;
      this.Number = values.Number;
      this.DetectTreshold = values.DetectTreshold;
      this.DetectOffTime = values.DetectOffTime;
      this.ClipDetectOffTime = values.ClipDetectOffTime;
      this.ClipDetectThreshold = values.ClipDetectThreshold;
      this.ClearDisabledMeters = values.ClearDisabledMeters;
    }
    #endregion

    #region Fields
    private readonly AxiaNode _parent;
    //Локальные переменные
    protected string _deviceID;
    private int _number;
    private InputType _type = InputType.Input;
    private double _detectTreshold = -60.0;
    private double _detectOffTime = 10.0;
    /// <summary>
    /// These initial values hold only for pins never loaded; Load uses 3.0 and -9.0 as defaults for
    /// missing keys.
    /// </summary>
    private double _clipDetectOffTime = 0.0;
    private double _clipDetectThreshold = 0.0;
    private bool _clearDisabledMeters = false;
    #endregion
  }
}
