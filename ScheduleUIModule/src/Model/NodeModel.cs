/*
 * Declares tree contracts: an item has a name, a settable parent and a free-form tag; a container
 * adds children; and an IDataErrorInfo extension adds a validation-errors flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Contracts;
using Contracts.Editors;
using Controls.ViewModels;
using TORBEVIA.Schedule.Types;
using PlayerContract;
using ScheduleUIModule.Annotations;

namespace ScheduleUIModule.Model
{
  public interface IDataErrorExtended : IDataErrorInfo
  {
    bool HasValidationErrors { get; }
  }

  public interface ITreeItemsContainer : ITreeItem
  {
    ICollection<ITreeItem> Children { get; }
  }

  public interface ITreeItem
  {
    String Name { get; }
    ITreeItem Parent { get; set; }
    object Tag { get; set; }
  }

}
