/*
 * A serializable action that, when run, asks its IRemoteControl to fire a shortcut event for
 * itself. Its name doubles as its UID. description and remoteControl are marked NonSerialized, so
 * after deserialization Title is null and Do has no remote control to call.
 */
using System;
using Solrovan.Actions;

namespace Solrovan.ManCamSystem.Objects
{
    [Serializable]
    public class MCSShortcut : IAction, IActionDescription
    {
        #region Variables
        [NonSerialized]
        private string description;

        private string shortCutName;
        private string objectName;

        private MCSShortcutType shortcutType;

        [NonSerialized]
        private IRemoteControl remoteControl = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves remoteControl null, so Do needs an instance made by one of the other
        /// constructors.
        /// </summary>
        public MCSShortcut()
        {

        }

        /// <summary>
        /// shortcutType keeps its enum default and objectName stays null.
        /// </summary>
        public MCSShortcut(IRemoteControl remoteControl, string shortCutName, string description)
        {
            this.remoteControl = remoteControl;
            this.shortCutName = shortCutName;
            this.description = description;
        }

        public MCSShortcut(IRemoteControl remoteControl, MCSShortcutType shortcutType, string shortCutName, string description, string objectName)
        {
            this.remoteControl = remoteControl;
            this.shortcutType = shortcutType;
            this.shortCutName = shortCutName;
            this.description = description;
            this.objectName = objectName;
        }
        #endregion

        #region IUnique Members

        /// <summary>
        /// The setter always throws; the UID changes only through ShortCutName.
        /// </summary>
        public virtual string UID
        {
            get { return shortCutName; }
            set { throw new FentetorAssException("Do not set UID for Action"); }
        }
        #endregion

        #region IDescription Members

        /// <summary>
        /// Title shows the stored description, while Description is always empty.
        /// </summary>
        public virtual string Title
        {
            get { return description; }
        }

        public virtual string Description
        {
            get { return string.Empty; }
        }
        #endregion

        #region IAction Members
        /// <summary>
        /// Always allowed; target and arguments are not examined.
        /// </summary>
        public bool CanDo(object target, object arguments)
        {
            return true;
        }

        /// <summary>
        /// Ignores target and arguments, and passes only this shortcut to the remote control.
        /// </summary>
        public void Do(object target, object arguments)
        {
            remoteControl.CallShortcutEvent(this);
        }
        #endregion

        #region IActionDescription Members

        /// <summary>
        /// The shortcut is its own description object.
        /// </summary>
        public IActionDescription Info
        {
            get { return this; }
        }
        #endregion

        #region Public Properties

        public string ShortCutName
        {
            get { return shortCutName; }
            set { shortCutName = value; }
        }

        public string ShortCutDescription
        {
            get { return description; }
            set { description = value; }
        }

        public string ObjectName
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public MCSShortcutType ShortcutType
        {
            get { return shortcutType; }
            set { shortcutType = value; }
        }

        #endregion
    }
}
