using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Serializable so that it can be stored as a user setting together with its enabled flag.
    /// </summary>
    [Serializable]
    public class DoubleClickAction
    {
        #region Properties

        bool useAction;//используется ли задание по умолчанию
        DoubleClickActions action;//задание по умолчанию

        #endregion

        #region Constructors

        /// <summary>
        /// Конструктор.
        /// </summary>
        public DoubleClickAction()
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="action">Задача по умолчанию.</param>
        /// <param name="useAction">Используется ли задача по умолчанию.</param>
        public DoubleClickAction(DoubleClickActions action, bool useAction)
        {
            this.action = action;
            this.useAction = useAction;
        }

        #endregion

        #region Get/Set

        public DoubleClickActions Action
        {
            get { return action; }
            set { action = value; }
        }

        public bool UseAction
        {
            get { return useAction; }
            set { useAction = value; }
        }

        #endregion
    }
}
