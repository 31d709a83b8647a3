/*
 * Holds one routing of a matrix input pin to an output pin, with a mix action and a gain level,
 * and moves it to and from a value container. Save writes four keys under a new "mix_args" child
 * node, and Load reads the same keys back from such a node. PresetItem.Load looks for nodes with
 * that name.
 */
#region using directives

using System;
using D3API.Common.ValueContainer;
using Solrovan;
using MatrixTypes;

#endregion

namespace RouterManualControl
{
  public class Commutation : ICloneable
  {
    #region Fields

    MatrixPin inputPin = new MatrixPin();
    MatrixPin outputPin = new MatrixPin();
    double gainLevel;
    MixAction action;

    #endregion

    #region Properties

    public MatrixPin InputPin { get { return inputPin; } set { inputPin = value; } }
    public MatrixPin OutputPin { get { return outputPin; } set { outputPin = value; } }
    /// <summary>
    /// Returns an empty string when the pin is null. OutputName follows the same rule.
    /// </summary>
    public string InputName { get { return InputPin != null ? InputPin.UserName : string.Empty; } }
    public string OutputName { get { return OutputPin != null ? OutputPin.UserName : string.Empty; } }
    public double GainLevel { get { return gainLevel; } set { gainLevel = value; } }
    public MixAction Action { get { return action; } set { action = value; } }

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      Commutation clone = new Commutation();
      // Pins are cloned rather than shared, so changing a clone's pin leaves this instance
      // unchanged.
      clone.InputPin = (MatrixPin)InputPin.Clone();
      clone.OutputPin = (MatrixPin)OutputPin.Clone();
      clone.Action = Action;
      clone.GainLevel = GainLevel;

      return clone;
    }

    #endregion

    #region ICommutation Members

    public void Load(IValueContainer container)
    {
      // Load replaces both pins with new ones that carry only the stored Id. Any other pin data
      // held before, such as UserName, is dropped.
      inputPin = new MatrixPin();
      inputPin.Id = VCLoader.Load(container, "InputPinId", "");
      outputPin = new MatrixPin();
      outputPin.Id = VCLoader.Load(container, "OutputPinId", "");
      // Action is stored as an int and cast back. A missing key gives the enum value 0.
      action = (MixAction)VCLoader.Load(container, "Action", 0);
      gainLevel = VCLoader.Load(container, "CurrentGainLevel", 0d);
    }

    #endregion

    public void Save(IValueContainer node)
    {
      // Each call adds another "mix_args" child to the given node, so saving twice into one node
      // writes two entries.
      IValueContainer mixNode = node.CreateNode("mix_args", "");

      mixNode.SetValue("InputPinId", InputPin.Id);
      mixNode.SetValue("OutputPinId", OutputPin.Id);
      mixNode.SetValue("Action", (int)Action);
      mixNode.SetValue("CurrentGainLevel", GainLevel);
    }

    public ICommutationAction GetAsCommutationAction()
    {
      // The action is built around this instance itself, not a copy.
      CommutationAction action = new CommutationAction(this);
      return action;
    }
  }
}
