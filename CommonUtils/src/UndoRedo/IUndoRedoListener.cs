/*
 * Event carrying the manager and which undo, redo or reset action happened.
 */
using System;

namespace CommonUtils.UndoRedo
{
    public interface IUndoRedoListener
    {
        event Action<IUndoRedoManager, UndoRedoAction> OnUndoRedo;
    }
}
