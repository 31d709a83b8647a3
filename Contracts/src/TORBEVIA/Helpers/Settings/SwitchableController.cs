/*
 * Tracks at most one open edit session for each registered editor. SetEditor or TrySetEditor
 * registers an editor with a null container. BeginEdit replaces that null with a container holding
 * the source, then returns either a clone or the source itself. EndEdit and CancelEdit put null
 * back, and CancelEdit also returns the original source. ReleaseEditor unregisters an editor only
 * when it has no open session. Every access to the dictionary sits inside a DbgLock scope on it,
 * and the three edit methods throw NotSupportedException when canEdit was false.
 */
using System;
using System.Collections.Generic;
using Contracts;
using Contracts.Settings;
using TORBEVIA.Core;

namespace TORBEVIA.Helpers.Settings
{
    /// <summary>
    /// The values are distinct bits, 1 and 2, so they can be combined.
    /// </summary>
    public enum DataContainerState
    {
        Created = 1 << 0,
        Updated = 1 << 1
    }
    /// <summary>
    /// Represents one edit session: Source is the object given to BeginEdit, and Editable is the
    /// object handed back to the editor.
    /// </summary>
    public class DataContainer
    {
        public object Source;
        public object Editable;
        public DataContainerState State;

        public DataContainer(object src, object edit)
        {
            Source = src;
            Editable = edit;
        }

        /// <summary>
        /// Leaves Editable null, because BeginEdit fills it in only after the container has been
        /// stored.
        /// </summary>
        public DataContainer(object src)
        {
            Source = src;
        }
    }

    public class SwitchableController : ISwitchableController
    {
        private const string _sourceReleasedExc = "This source is already released";
        private const string _editorNotRegisteredExc = "ISwitchableEditor can not be registered";

        bool _canEdit;
        // null аналогично исходному значению
        Dictionary<ISwitchableEditor, DataContainer> _editorsDict = new Dictionary<ISwitchableEditor, DataContainer>();

        public SwitchableController(bool canEdit)
        {
            _canEdit = canEdit;
        }

        /// <summary>
        /// Returns a copy built inside the DbgLock scope, so later registrations leave it
        /// unchanged, though its DataContainer values are the same shared instances.
        /// </summary>
        public IReadOnlyDictionary<ISwitchableEditor, DataContainer> Editors
        {
            get
            {
                using (new DbgLock(_editorsDict, null, 0L))
                {
                    return new Dictionary<ISwitchableEditor, DataContainer>(_editorsDict);
                }
            }
        }

        public void SetEditor(ISwitchableEditor editor)
        {
            // Discards the result, so registering an editor that is already known is silently
            // ignored.
            TrySetEditor(editor);
        }

        public bool TrySetEditor(ISwitchableEditor editor)
        {
            if (editor == null)
                throw new ArgumentNullException();

            using (new DbgLock(_editorsDict, null, 0L))
            {
                // An existing entry, even one with an open session, is left as it is.
                if (_editorsDict.ContainsKey(editor))
                    return false;

                // A null value marks a registered editor with no edit in progress.
                _editorsDict[editor] = null;
            }

            return true;
        }

        public void ReleaseEditor(ISwitchableEditor editor)
        {
            if (editor == null)
                throw new ArgumentNullException();

            using (new DbgLock(_editorsDict, null, 0L))
            {
                DataContainer dc;
                // An unknown editor is ignored rather than reported.
                if (!_editorsDict.TryGetValue(editor, out dc))
                    return;

                // EndEdit or CancelEdit must close the session before the editor can be
                // unregistered.
                if (dc != null)
                    throw new Exception("ISwitchableEditor has unreleased object");

                _editorsDict.Remove(editor);
            }
        }

        public bool CanEdit
        {
            get { return _canEdit; }
        }

        public object BeginEdit(ISwitchableEditor editor, object src)
        {
            if (!_canEdit)
                throw new NotSupportedException();

            if (editor == null || src == null)
                throw new ArgumentNullException();


            DataContainer dc;

            using (new DbgLock(_editorsDict, null, 0L))
            {
                if (!_editorsDict.TryGetValue(editor, out dc))
                    throw new Exception(_editorNotRegisteredExc);

                // A second BeginEdit for the same editor throws until EndEdit or CancelEdit clears
                // the session.
                if (dc!=null)
                    throw new Exception("This source is already being edited");

                dc = new DataContainer(src);
                _editorsDict[editor] = dc;
            }
            
            // Cloning runs outside the lock, after the container is stored. A concurrent caller
            // can therefore see an open session whose Editable is still null, and if Clone throws,
            // the session stays open.
            ICloneable cln = src as ICloneable;

            if (cln != null)
            {
                dc.Editable = cln.Clone();
            }
            else
            {
                // Without ICloneable the editor works on the source itself, so CancelEdit returns
                // the very object that was edited.
                dc.Editable = src;
            }

            return dc.Editable;
        }

        public void EndEdit(ISwitchableEditor editor, object clnObj)
        {
            if (!_canEdit)
                throw new NotSupportedException();

            // clnObj is only checked for null and is never compared with the stored Editable.
            if (editor == null || clnObj == null)
                throw new ArgumentNullException();

            using (new DbgLock(_editorsDict, null, 0L))
            {
                DataContainer dc;
                if (!_editorsDict.TryGetValue(editor, out dc))
                    throw new Exception(_editorNotRegisteredExc);

                if (dc == null)
                    throw new Exception(_sourceReleasedExc);

                // Setting null closes the session, and nothing from the edited copy is copied back
                // to Source here.
                _editorsDict[editor] = null;
            }
        }

        //она же ReleaseEdit
        public object CancelEdit(ISwitchableEditor editor, object clnObj)
        {
            if (!_canEdit)
                throw new NotSupportedException();

            if (editor == null || clnObj == null)
                throw new ArgumentNullException();

            DataContainer dc;
            
            using (new DbgLock(_editorsDict, null, 0L))
            {
                if (!_editorsDict.TryGetValue(editor, out dc))
                    throw new Exception(_editorNotRegisteredExc);

                if (dc == null)
                    throw new Exception(_sourceReleasedExc);
                
                // Closes the session just as EndEdit does, while dc keeps the container for the
                // return below.
                _editorsDict[editor] = null;
            }

            // Returns the Source captured by BeginEdit; for an ICloneable source this is the
            // untouched original, not the clone.
            return dc.Source;
        }
    }
}
