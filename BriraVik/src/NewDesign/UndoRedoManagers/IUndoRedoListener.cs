/*
 * Raises OnUndoRedo with the manager and the action that occurred: undo, redo or reset.
 */
using System;

namespace BriraVik.NewDesign.UndoRedoManagers
{
    public interface IUndoRedoListener
    {
        event Action<IUndoRedoManager, UndoRedoAction> OnUndoRedo;
    }
}
