/*
 * Holds one router matrix's name, type and event address, and moves only the address to and from a
 * value container. The name and type are fixed by the constructor, and a missing address is
 * written back as an empty string.
 */
using System;
using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Events;

namespace RouterManualControl
{
  public class MatrixSettings : IMatrixSettings
  {
    private string matrixName;
    private EvtAddress matrixAddress;
    private ActiveMatrixType matrixType;
    /// <summary>
    /// First segment of the storage key, so the key has the form MatrixSettings\MainMatrix\Address.
    /// </summary>
    private string rootNodeName = "MatrixSettings";    

    public MatrixSettings(string name, ActiveMatrixType type)
    {
      matrixName = name;
      matrixType = type;
    }

    /// <summary>
    /// Имя матрицы.
    /// </summary>
    public string Name
    {
      get { return matrixName; }
    }

    /// <summary>
    /// Адрес матрицы.
    /// </summary>
    public EvtAddress EvtAddress
    {
      get { return matrixAddress; }
      set { matrixAddress = value; }
    }

    /// <summary>
    /// Тип матрицы.
    /// </summary>
    public ActiveMatrixType ActiveMatrixType
    {
      get { return matrixType; }
    }

    public string Address
    {
      get 
      {
        // Until an address is loaded or set, callers get an empty string rather than null.
        if (matrixAddress == null)      
          return string.Empty;

        return matrixAddress.Address; 
      }
    }

    public void LoadSettings(IValueContainer container)
    {
      if (container == null)
        return;

      string matrixAddress = Convert.ToString(container.GetValue(string.Format("{0}\\{1}\\Address", rootNodeName, matrixName)));
      // Replaces any earlier address with one built from the stored string.
      this.matrixAddress = new EvtAddress(matrixAddress);
    }

    public void SaveSettings(IValueContainer container)
    {
      if (container == null)
        return;

      container.SetValue(string.Format("{0}\\{1}\\Address", rootNodeName, matrixName), Address == null ? "" : Address);
    }
  }
}
