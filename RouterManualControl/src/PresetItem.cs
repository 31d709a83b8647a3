/*
 * Represents a named preset: an id, a user name, a deleted flag, a state and a list of
 * commutations. Load rebuilds the list from the container's "mix_args" children. Save writes a
 * "preset" node with Id and UserName, plus one "mix_args" child per commutation. Deleted and State
 * are not written, so Load of a saved node gives Deleted false. Clone and SyncItem both deep-copy
 * the commutations, so two presets never share Commutation instances. Execute and Remove each add
 * a "preset" node holding only the Id to the event.
 */
using System;
using System.Collections.Generic;
using Solrovan;
using Solrovan.Events;
using D3API.Common.ValueContainer;
using MatrixTypes;

namespace RouterManualControl
{
  public class PresetItem : IPresetItem
  {
    #region .ctor

    public PresetItem()
    {
    }
      #endregion

    #region public fields

    public string         Id { get { return id; } set { id = value; } }
    public string         UserName { get { return userName; } set { userName = value; } }
    public bool           Deleted { get { return deleted; } set { deleted = value; } }

    public List<Commutation>  CommutationList { get { return commutationList; } set { commutationList = value; } }
    #endregion

    #region private fields
    /// <summary>
    /// Id and UserName start as empty strings, not null, so Save and Execute never write a null.
    /// </summary>
    string                      id = string.Empty;
    string                      userName = string.Empty;
    bool                        deleted;

    List<Commutation>         commutationList = new List<Commutation>();
    #endregion

    #region ICloneable Members

    public object Clone()
    {
      PresetItem clone = new PresetItem();

      clone.Id = id;
      clone.UserName = userName;
      clone.Deleted = deleted;
      clone.State = state;

      // Each commutation is cloned, so editing the clone's routings leaves the original's
      // untouched.
      foreach (Commutation element in commutationList)
      {
        clone.commutationList.Add((Commutation)element.Clone());
      }

      return clone;
    }

    #endregion

    #region IItemEvent Members

    public void Load(IValueContainer container)
    {
      // Clearing first means that calling Load again replaces the routings instead of appending to
      // them.
      commutationList.Clear();

      id = VCLoader.Load(container, "Id", "");
      userName = VCLoader.Load(container, "UserName", "");
      deleted = VCLoader.Load(container, "Deleted", false);
      
      foreach (IValueContainer commutationContainer in container)
      {
        // Only child nodes named "mix_args", the name Commutation.Save creates, become routings.
        // Other children are skipped.
        if (commutationContainer.ContainerName != "mix_args")
          continue;

        Commutation commutation = new Commutation();
        commutation.Load(commutationContainer);
        commutationList.Add(commutation);
      }
    }

    #endregion

    #region IEvent Members

    public void Execute(IEvent evt)
    {
      // A null event is ignored and nothing is written.
      if (evt == null)
        return;

      IValueContainer node = evt.CreateNode("preset", "");
      node.SetValue("Id", id);
    }

    #endregion

    #region IItemEvent Members

    public void Remove(IEvent evt)
    {
      if (evt == null)
        return;

      // Writes the same node shape as Execute. Which of the two is meant can only come from the
      // event the caller passes.
      IValueContainer node = evt.CreateNode("preset", "");
      node.SetValue("Id", id);
    }

    public void Save(IValueContainer container)
    {
      // A null container is ignored and nothing is saved.
      if (container == null)
        return;

      IValueContainer node = container.CreateNode("preset", "");
      node.SetValue("Id", id);
      node.SetValue("UserName", userName);

      foreach (Commutation pair in commutationList)
      {
        pair.Save(node);
      }
    }

    public void SyncItem(PresetItem preset)
    {
      if ( preset == null )
        return;

      // Every field except Id is copied, so this preset keeps its own identity while taking the
      // other preset's content.
      userName = preset.UserName;
      deleted = preset.Deleted;
      state = preset.State;

      commutationList.Clear();
      
      foreach ( Commutation element in preset.CommutationList)
      {
        // The incoming routings are cloned, so later edits to the source preset do not reach this
        // one.
        commutationList.Add((Commutation)element.Clone());
      }
    }
    #endregion

    #region ICustomItemState Members

    ItemState state;
    public ItemState State { get { return state; } set { state = value; } }

    #endregion
  }
}
