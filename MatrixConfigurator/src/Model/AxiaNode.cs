using InputType = MatrixTypes.InputType;
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan;
using Solrovan.Practices.Prism.Extender;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using MatrixConfigurator.Helper;
using ValueContainer = D3API.Common.ValueContainer;

namespace MatrixConfigurator.Model
{
  /// <summary>
  /// Представляет модель данных для Axia-нода
  /// </summary>
  public class AxiaNode : ObservableObject, IAxiaNode, ISetValues<IAxiaNode>, IValueContainerHelper, ICloneable
  {
    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public AxiaNode()
      : base()
    {
    }

    /// <summary>
    /// Конструктор для загрузки с существующего контейнера
    /// </summary>
    /// <param name="cont">Контейнер со значениями для текущего нода</param>
    public AxiaNode(IValueContainer cont)
      : base()
    {
      if (cont != null)
        Load(cont);
    }


    #region IValueContainerHelper Members
    /// <summary>
    /// Загружает данные с существующего контейнера
    /// </summary>
    /// <param name="cont">Контейнер со значениями</param>
    public void Load(IValueContainer cont)
    {
      this.Ip = ValueContainer.VCLoader.Load(cont, ConstantLibrary.IpProperty, string.Empty);
      string id = ValueContainer.VCLoader.Load(cont, ConstantLibrary.IdProperty, string.Empty);
      this.Id = string.IsNullOrEmpty(id) ? String.Format("{0}:93", Ip) : id;
      this.Login = ValueContainer.VCLoader.Load(cont, ConstantLibrary.LoginProperty, string.Empty);
      this.Password = ValueContainer.VCLoader.Load(cont, ConstantLibrary.PasswordProperty, string.Empty);
      this.PeekMeterOffset = ValueContainer.VCLoader.Load(cont, ConstantLibrary.PeekMeterOffsetProperty, 0.0);
      // Only child containers named as pins become device pins; other children are ignored. AddPin
      // fixes their order in the collection.
      foreach (IValueContainer pinCont in cont)
      {
        if (pinCont.ContainerName == ConstantLibrary.PinProperty)
        {
          AddPin(new DevicePin(pinCont, this));
        }
      }
    }

    /// <summary>
    /// Сохраняет данные в значимый контейнер
    /// </summary>
    /// <param name="parentNode">Контейнер-родитель</param>
    public void Save(IValueContainer parentNode)
    {
      // A null parent means nothing is written.
      if (parentNode == null)
        return;

      IValueContainer current = parentNode.CreateNode("Node", string.Empty);
      current.SetValue(ConstantLibrary.IdProperty, Id);
      current.SetValue(ConstantLibrary.IpProperty, Ip);

      // Empty login and password are left out of the container, and Load reads a missing value
      // back as empty.
      if(!string.IsNullOrEmpty(Login))
        current.SetValue(ConstantLibrary.LoginProperty, Login);

      if (!string.IsNullOrEmpty(Password))
        current.SetValue(ConstantLibrary.PasswordProperty, Password);

      current.SetValue(ConstantLibrary.PeekMeterOffsetProperty, PeekMeterOffset);

      // Pins are written in collection order, so outputs come before inputs, matching the layout
      // AddPin builds.
      foreach (DevicePin pin in Pins)
        pin.Save(current);
    }
    #endregion
    #region IAxiaNode Members
    /// <summary>
    /// Возвращает или устанавливает данные Id нода
    /// </summary>
    public string Id
    {
      get
      {
        return this._id;
      }
      set
      {
        SetProperty<string>(ref this._id, value, ConstantLibrary.IdProperty);
      }
    }

    /// <summary>
    /// Возвращает или устанавливает ip-адрес нода
    /// </summary>
    public string Ip
    {
      get
      {
        return this._ip;
      }
      set
      {
        SetProperty<string>(ref this._ip, value, ConstantLibrary.IpProperty);
      }
    }

    /// <summary>
    /// Возвращает или устанавливает имя пользователя
    /// </summary>
    public string Login
    {
      get
      {
        return this._login;
      }
      set
      {
        SetProperty<string>(ref this._login, value, ConstantLibrary.LoginProperty);
      }
    }

    /// <summary>
    /// Возвращает или устанавливает поправку к показаниям пикового индикатора
    /// </summary>
    public double PeekMeterOffset
    {
      get
      {
        return this._peekMeterOffset;
      }
      set
      {

        // Uses the expression overload, so the change notification name comes from the property
        // itself, not a library constant.
        SetProperty<double>(ref this._peekMeterOffset, value
          , () => PeekMeterOffset);
      }
    }
    /// <summary>
    /// Возвращает или устанавливает пароль
    /// </summary>
    public string Password
    {
      get
      {
        return this._password;
      }
      set
      {
        SetProperty<string>(ref this._password, value, ConstantLibrary.PasswordProperty);
      }
    }

    /// <summary>
    /// Коллекция физических входов/выходов
    /// </summary>
    public ObservableCollection<DevicePin> Pins
    {
      // The collection is created on first access, so Pins never returns null.
      get
      {
        if (_pins == null)
          _pins = new ObservableCollection<DevicePin>();

        return _pins;
      }
    }
    #endregion
    #region ISetValues<IAxiaNode> Members
    /// <summary>
    /// Устанавливает данные из введенных
    /// </summary>
    /// <param name="values"></param>
    public void SetValues(IAxiaNode values)
    {
      this.Id = values.Id;
      this.Ip = values.Ip;
      this.Login = values.Login;
      this.Password = values.Password;
      this.PeekMeterOffset = values.PeekMeterOffset;
      // The source must be an AxiaNode with the same number of pins; pins are matched by position,
      // not by id.
      AxiaNode node = (AxiaNode)values;
      if (node.Pins.Count != this.Pins.Count)
        throw new IndexOutOfRangeException("Index выйдет за границы массива");
      for (int i = 0, iLen = this.Pins.Count; i < iLen; i++)
      {
        // A reference check skips pins shared with the source, so a pin is never copied onto
        // itself.
        if (this.Pins[i] != node.Pins[i])
          this.Pins[i].SetValues(node.Pins[i]);
      }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Добавляет новый физический вход
    /// </summary>
    /// <param name="pin">Физический вход</param>
    public void AddPin(DevicePin pin)
    {
      // Inputs go to the end. Outputs go in at a running index, so all outputs stay ahead of all
      // inputs, in the order they were added. Example: adding out, in, out gives out, out, in.
      switch (pin.Type)
      {
        case InputType.Input:
          Pins.Add(pin);
          break;
        case InputType.Output:
          //Для упрощения заполнения матрицы класса, используем
          //последний индекс в качестве счетчика для вставки новых в
          //"начало" коллекции
          Pins.Insert(_lastDevicePinNumber++, pin);
          break;
      }
    }

    /// <summary>
    /// Удаляет физический вход
    /// </summary>
    /// <param name="pin">Удаляемый физический вход</param>
    public void RemovePin(DevicePin pin)
    {
      if (pin != null && Pins.Remove(pin) && pin.Type == InputType.Output)
        _lastDevicePinNumber--;
    }

    public object Clone()
    {
      // The copy gets its own pin collection, filled with clones of the original's pins in the
      // same order.
      AxiaNode newNode = (AxiaNode)base.MemberwiseClone();
      newNode._pins = new ObservableCollection<DevicePin>();
      for (int i = 0; i < this.Pins.Count; i++)
        newNode._pins.Add((DevicePin)this.Pins[i].Clone());
      return newNode;
    }
    #endregion
    #region Fields
    private string _id;
    private string _ip;
    private string _login;
    private double _peekMeterOffset;
    private string _password;
    protected ObservableCollection<DevicePin> _pins;
    private int _lastDevicePinNumber = 0;
    #endregion
  }
}
